// Stand-in for the UI framework's toolbar types, written for this project from the image editor's calls.
using System.Collections.Generic;

namespace Syncfusion.Blazor.Navigations
{
    /// <summary>
    /// This stub lacks the framework's Input type.
    /// </summary>
    public enum ItemType
    {
        Button,
        Separator,
    }

    /// <summary>
    /// This stub lacks the framework's Center and Right.
    /// </summary>
    public enum ItemAlign
    {
        Left,
    }

    public enum DisplayMode
    {
        Both,
    }

    public enum OverflowOption
    {
        None,
    }

    /// <summary>One toolbar item.</summary>
    public class ItemModel
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public string TooltipText { get; set; }

        public string CssClass { get; set; }

        public string PrefixIcon { get; set; }

        public string SuffixIcon { get; set; }

        public bool Visible { get; set; } = true;

        public bool Disabled { get; set; }

        public ItemType Type { get; set; }

        public string Width { get; set; }

        public ItemAlign Align { get; set; }

        public DisplayMode ShowTextOn { get; set; }

        public bool ShowAlwaysInPopup { get; set; }

        public OverflowOption Overflow { get; set; }

        public int TabIndex { get; set; }

        public Dictionary<string, object> HtmlAttributes { get; set; }
    }

    public class ClickEventArgs
    {
        public ItemModel Item { get; set; }
    }
}
