/*
 * Holds product master records, each with an id, external identifier, untyped attributes, a master
 * id and an online flag, plus a wrapper that holds them as ProductList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace FendaRex.Elnovia.Models
{
    public class ProductMaster
    {
        public string id { get; set; }
        public string externalIdentifier { get; set; }
        public List<object> attributes { get; set; }
        public string productMasterId { get; set; }
        public bool online { get; set; }
    }

    public class ProductMasterRoot
    {
        public List<ProductMaster> ProductList { get; set; }
    }
}
