// Stand-in for the Acr.UserDialogs package (the config types and enums), written from the program's callers.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public class AlertConfig
    {
        /// <summary>
        /// Title is internal here, whereas the package's AlertConfig has it public.
        /// </summary>
        internal string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public Action OnAction { get; set; }
    }

    public class ActionSheetConfig
    {
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action, string itemIcon)
        {
            Text = text;
            Action = action;
            ItemIcon = itemIcon;
        }

        public string Text { get; set; }
        public Action Action { get; set; }
        public string ItemIcon { get; set; }
    }

    public enum ToastPosition
    {
        /// <summary>
        /// Only Bottom exists here; the package's ToastPosition also has Top.
        /// </summary>
        Bottom
    }

    public class ToastConfig
    {
        public static TimeSpan DefaultDuration { get; set; } = TimeSpan.FromSeconds(3);
        public static ToastPosition DefaultPosition { get; set; } = ToastPosition.Bottom;

        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
        public TimeSpan Duration { get; set; } = DefaultDuration;
        public ToastPosition Position { get; set; } = DefaultPosition;
    }
}
