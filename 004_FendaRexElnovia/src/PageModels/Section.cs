/*
 * Plain data holders for the accordion menu. A TreeViewModel holds a list of Section entries, and
 * each Section has a title, an icon path, its backing menu item and the SubMenu children shown
 * beneath it.
 */
using System.Collections.Generic;

namespace FendaRex.Elnovia.PageModels
{
    public class TreeViewModel
    {
        public List<Section> Sections { get; set; }
    }

    public class Section
    {
        public string Title { get; set; }
        public Models.MenuItem MenuItem { get; set; }

        public string ImageSource { get; set; }

        /// <summary>
        /// ItemsSource of sub category to show in tree view
        /// </summary>
        public List<SubMenu> SubMenus { get; set; }
    }

    public class SubMenu
    {
        public string Name { get; set; }

        public Models.MenuItem MenuItem { get; set; }

        public string ImageSource { get; set; }
    }

}
