/*
 * Holds a list of menu articles, each with its date, title, teaser text and image, and category
 * ids, plus a separate category type of id and name.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Models
{
    public class MenuArticlePageResponse
    {
        public List<MenuArticles> menuArticles { get; set; }

    }

    public class MenuArticles
    {
        public string id { get; set; }
        public string messagePageId { get; set; }
        public DateTime articleDate { get; set; }
        public string title { get; set; }
        public string teaserText { get; set; }
        public string teaserImage { get; set; }
        /// <summary>
        /// source holds a ready Xamarin.Forms ImageSource beside the teaserImage string.
        /// </summary>
        public ImageSource source { get; set; }
        public string[] categoryIds { get; set; }
    }
    public class ArticleCategory
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
