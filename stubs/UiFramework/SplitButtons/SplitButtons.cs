// Stand-in for the UI framework's dropdown-button event types, written for this project from the image
// editor's calls.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.SplitButtons
{
    public class MenuEventArgs
    {
        public DropDownMenuItem Item { get; set; }

        public MenuItemElement Element { get; set; }

        public MouseEventArgs Event { get; set; }
    }

    public class OpenCloseMenuEventArgs
    {
        public List<DropDownMenuItem> Items { get; set; }

        /// <summary>The popup element, to hand to the page script.</summary>
        public ElementReference Element { get; set; }
    }

    /// <summary>The attributes of a selected menu item.</summary>
    public class MenuItemElement
    {
        private readonly IReadOnlyDictionary<string, object> attributes;

        public MenuItemElement(IReadOnlyDictionary<string, object> attributes)
        {
            this.attributes = attributes ?? new Dictionary<string, object>();
        }

        public string GetAttribute(string name) => attributes.TryGetValue(name, out var value) ? value?.ToString() : null;
    }
}
