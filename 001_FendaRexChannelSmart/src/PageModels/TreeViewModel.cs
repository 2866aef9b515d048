/*
 * Plain data shapes for a menu tree. Top-level sections each carry a title, menu item, image
 * source and ExpandIcon flag, plus submenus with the same fields. The classes raise no change
 * notifications.
 */
using FendaRex.Elnovia.Models;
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
        public MenuItem MenuItem { get; set; }
        public string ImageSource { get; set; }

        public bool ExpandIcon { get; set; }

        public List<SubMenu> SubMenus { get; set; }
    }

    public class SubMenu
    {
        public string Name { get; set; }

        public MenuItem MenuItem { get; set; }

        public string ImageSource { get; set; }
        public bool ExpandIcon { get; set; }

        /// <summary>
        /// Each submenu can hold further submenus, so the tree can nest to any depth.
        /// </summary>
        public List<SubMenu> SubMenus { get; set; }
    }
}
