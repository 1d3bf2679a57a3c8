/*
 * Renders one dropdown button in one of two forms, chosen by IsColorPicker: a button whose popup
 * holds an inline palette color picker, or a button with a menu built from Items. The parent
 * supplies text, icons, CSS classes and event callbacks, and BuildRenderTree passes them on to
 * DropDownButtonEvents, SfColorPicker and the menu items. Only the color picker form stores a
 * reference to the rendered SfDropDownButton in CustomDropdownButton.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.SplitButtons;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syncfusion.Blazor.ImageEditor.Internal
{
    // Used to render the ImageEditorDropdown template.
    public class ImageEditorDropdownButton : ComponentBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string Content { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string IconCss { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string CssClass { get; set; }

        /// <summary>
        /// Selects the branch in BuildRenderTree. Content, Items, DropdownButtonOpenEvent and
        /// SelectedEvent are read only when this is false. Value, NoColor, ColorPickerOpenEvent and
        /// ValueChangeEvent are read only when it is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public bool IsColorPicker { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public string Value { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public bool NoColor { get; set; }

        /// <summary>
        /// The menu branch enumerates this list directly, so a null list throws during rendering.
        /// An empty list renders a menu with no entries.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public List<ImageEditorDropdownItem> Items { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public EventCallback<OpenCloseMenuEventArgs> DropdownButtonOpenEvent { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public EventCallback<MenuEventArgs> SelectedEvent { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public EventCallback<OpenCloseMenuEventArgs> ColorPickerOpenEvent { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Parameter] public EventCallback<ColorPickerEventArgs> ValueChangeEvent { get; set; }

        /// <summary>
        /// Assigned only by the reference capture in the color picker branch. It stays null until
        /// that branch has rendered and is not cleared if IsColorPicker later turns false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SfDropDownButton CustomDropdownButton;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (IsColorPicker)
            {
                // The two branches use separate sequence numbers, 0 to 15 and 16 to 30. A change
                // of IsColorPicker therefore makes the renderer replace the button instead of
                // updating the existing one in place.
                __builder.OpenComponent<SfDropDownButton>(0);
                __builder.AddComponentParameter(1, "IconCss", IconCss);
                __builder.AddComponentParameter(2, "CssClass", CssClass);
                __builder.AddAttribute(3, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<DropDownButtonEvents>(4);
                    __builder2.AddComponentParameter(5, "Opened", EventCallback.Factory.Create<OpenCloseMenuEventArgs>(this, ColorPickerOpenEvent));
                    __builder2.CloseComponent();
                }
                ));
                // The picker is inline, in palette mode, with no apply or cancel buttons and no
                // mode switcher, so palette mode is the only mode offered. Picked colors are
                // reported through ValueChangeEvent.
                __builder.AddAttribute(6, "PopupContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<SfColorPicker>(7);
                    __builder2.AddComponentParameter(8, "Inline", true);
                    __builder2.AddComponentParameter(9, "Mode", ColorPickerMode.Palette);
                    __builder2.AddComponentParameter(10, "NoColor", NoColor);
                    __builder2.AddComponentParameter(11, "ShowButtons", false);
                    __builder2.AddComponentParameter(12, "ModeSwitcher", false);
                    __builder2.AddComponentParameter(13, "Value", Value);
                    __builder2.AddComponentParameter(14, "ValueChange", EventCallback.Factory.Create<ColorPickerEventArgs>(this, ValueChangeEvent));
                    __builder2.CloseComponent();
                }
                ));
                // Runs after the button is rendered, so CustomDropdownButton cannot be used during
                // the first BuildRenderTree call.
                __builder.AddComponentReferenceCapture(15, __value => { CustomDropdownButton = (SfDropDownButton)__value; });
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<SfDropDownButton>(16);
                __builder.AddComponentParameter(17, "Content", Content);
                __builder.AddComponentParameter(18, "IconCss", IconCss);
                __builder.AddComponentParameter(19, "CssClass", CssClass);
                __builder.AddAttribute(20, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<DropDownButtonEvents>(21);
                    __builder2.AddComponentParameter(22, "Opened", EventCallback.Factory.Create<OpenCloseMenuEventArgs>(this, DropdownButtonOpenEvent));
                    __builder2.AddComponentParameter(23, "ItemSelected", EventCallback.Factory.Create<MenuEventArgs>(this, SelectedEvent));
                    __builder2.CloseComponent();
                    // This is whitespace between the event hookup and the item list and has no
                    // effect on behavior.
                    __builder2.AddMarkupContent(24, "\r\n        ");
                    __builder2.OpenComponent<DropDownMenuItems>(25);
                    __builder2.AddAttribute(26, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        // One DropDownMenuItem is emitted per entry, in list order. No key is set,
                        // so on rerender the entries are matched by position rather than by ID.
                        foreach (var item in Items)
                        {
                            __builder3.OpenComponent<DropDownMenuItem>(27);
                            __builder3.AddComponentParameter(28, "Id", item.ID);
                            __builder3.AddComponentParameter(29, "Text", item.Text);
                            __builder3.AddComponentParameter(30, "IconCss", item.IconCss);
                            __builder3.CloseComponent();
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                __builder.CloseComponent();
            }
        }
    }
}
