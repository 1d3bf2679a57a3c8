/*
 * Renders one filter preview tile: an empty canvas with the id given by FilterId, shown at 100 by
 * 100 pixels, above a centered caption holding FilterTooltipText. This component draws nothing
 * into the canvas itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel;

namespace Syncfusion.Blazor.ImageEditor.Internal
{
    // Used to render the ImageEditorFilter folder template.
    public class ImageEditorFilterCanvas : ComponentBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string FilterId { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string FilterTooltipText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "filter-wrapper");
            // With content-box sizing, padding and border are added outside the content size.
            __builder.AddAttribute(2, "style", "box-sizing: content-box");
            __builder.OpenElement(3, "canvas");
            __builder.AddAttribute(4, "id", FilterId);
            // Only the display size is set here. The canvas width and height attributes are left
            // unset, so the drawing buffer keeps the browser default of 300 by 150 and is scaled
            // to fit.
            __builder.AddAttribute(5, "style", "width: 100px; height: 100px");
            __builder.CloseElement();
            __builder.AddMarkupContent(6, "\r\n    ");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "style", "text-align: center");
            __builder.OpenElement(9, "span");
            // AddContent inserts the caption as text, so any markup in it is shown literally
            // rather than parsed.
            __builder.AddContent(10, FilterTooltipText);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
