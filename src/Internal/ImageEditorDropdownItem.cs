/*
 * A plain data holder for one menu entry. ImageEditorDropdownButton copies its ID, Text and
 * IconCss into a DropDownMenuItem.
 */
using Microsoft.AspNetCore.Components;
using System.ComponentModel;

namespace Syncfusion.Blazor.ImageEditor.Internal
{
    public class ImageEditorDropdownItem
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ID { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Text { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IconCss { get; set; }
    }
}
