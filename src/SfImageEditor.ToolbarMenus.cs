/*
 * Builds the dropdown item lists for the crop and annotation menus from the configured toolbar,
 * fills in a default toolbar, and handles menu and picker events by calling the browser-side image
 * editor script through InvokeMethod. Each call is keyed by dataId. Several "Selected" handlers
 * store the chosen item's Text or icon in a field. The matching "Open" handler later finds the
 * item with that Text or icon and passes its Id to updateShapeStroke, so the open menu can mark
 * the current choice. Choosing an annotation runs a fixed sequence: script select, a short wait,
 * building the contextual selector list, a rerender, then sending that list to the script.
 */
namespace Syncfusion.Blazor.ImageEditor
{
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using Syncfusion.Blazor.SplitButtons;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor;
    using Microsoft.AspNetCore.Components;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Syncfusion.Blazor.Internal;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using Syncfusion.Blazor.ImageEditor.Internal;
    using System.Linq;

    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// Rebuilds the crop and annotation menu lists from scratch on every call, so repeated
        /// calls never stack duplicates. Items appear in the order of the checks below, not in the
        /// order of the Toolbar entries. If no matching name is found, a list falls back to every
        /// option. So a Toolbar that names none of these entries gives both menus their full set.
        /// </summary>
        private void SetCustomToolbarItem()
        {
            this.cropToolbarItem = new List<ImageEditorDropdownItem>();
            this.annotationToolbarItem = new List<ImageEditorDropdownItem>();
            if (Toolbar != null)
            {
                // Where(...).FirstOrDefault() only tests whether any item has this Name. Listing
                // "CustomSelection" twice still adds one menu item.
                if (Toolbar.Where((item) => item.Name == "CustomSelection").FirstOrDefault() != null)
                {
                    // GetText may return null when no localized string exists; the ?? then falls
                    // back to the English label.
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "custom",
                        Text = this.Localizer.GetText("ImageEditor_CropCustomText") ?? "Custom",
                        IconCss = "e-icons e-custom",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "CircleSelection").FirstOrDefault() != null)
                {
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "circle",
                        Text = this.Localizer.GetText("ImageEditor_CropCircleText") ?? "Circle",
                        IconCss = "e-icons e-circle",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "SquareSelection").FirstOrDefault() != null)
                {
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "square",
                        Text = this.Localizer.GetText("ImageEditor_CropSquareText") ?? "Square",
                        IconCss = "e-icons e-square",
                    });
                }
            }

            if (Toolbar != null)
            {
                // One "RatioSelection" entry adds all five fixed ratios. Their Text is the ratio
                // itself and is never localized.
                if (Toolbar.Where((item) => item.Name == "RatioSelection").FirstOrDefault() != null)
                {
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "3:2",
                        Text = "3:2",
                        IconCss = "e-icons e-custom-a",
                    });
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "4:3",
                        Text = "4:3",
                        IconCss = "e-icons e-custom-b",
                    });
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "5:4",
                        Text = "5:4",
                        IconCss = "e-icons e-custom-c",
                    });
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "7:5",
                        Text = "7:5",
                        IconCss = "e-icons e-custom-d",
                    });
                    this.cropToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "16:9",
                        Text = "16:9",
                        IconCss = "e-icons e-custom-e",
                    });
                }
            }

            // Reached when Toolbar is null or names no crop option. The full crop list is used,
            // with the same items, order and fallbacks as the checks above.
            if (this.cropToolbarItem.Count == 0)
            {
                this.cropToolbarItem = new List<ImageEditorDropdownItem>
                    {
                        new ImageEditorDropdownItem
                        {
                            ID = "custom",
                            Text = this.Localizer.GetText("ImageEditor_CropCustomText") ?? "Custom",
                            IconCss = "e-icons e-custom",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "circle",
                            Text = this.Localizer.GetText("ImageEditor_CropCircleText") ?? "Circle",
                            IconCss = "e-icons e-circle",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "square",
                            Text = this.Localizer.GetText("ImageEditor_CropSquareText") ?? "Square",
                            IconCss = "e-icons e-square",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "3:2",
                            Text = "3:2",
                            IconCss = "e-icons e-custom-a",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "4:3",
                            Text = "4:3",
                            IconCss = "e-icons e-custom-b",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "5:4",
                            Text = "5:4",
                            IconCss = "e-icons e-custom-c",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "7:5",
                            Text = "7:5",
                            IconCss = "e-icons e-custom-d",
                        },
                        new ImageEditorDropdownItem
                        {
                            ID = "16:9",
                            Text = "16:9",
                            IconCss = "e-icons e-custom-e",
                        },
                    };
            }

            // Annotation options follow the same pattern as the crop options. Each recognised
            // Toolbar name adds one item, in this fixed order.
            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Pen").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "pen",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationPenText") ?? "Pen",
                        IconCss = "e-icons e-free-pen",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Line").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "line",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationLineText") ?? "Line",
                        IconCss = "e-icons e-line",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Rectangle").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "rectangle",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationRectangleText") ?? "Rectangle",
                        IconCss = "e-icons e-rectangle",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Ellipse").FirstOrDefault() != null)
                {
                    // Ellipse shares the icon class "e-icons e-circle" with the crop Circle item.
                    // Within the annotation list it stays unique, which matters because
                    // OnAnnotationOpen finds the current item by IconCss.
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "ellipse",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationEllipseText") ?? "Ellipse",
                        IconCss = "e-icons e-circle",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Arrow").FirstOrDefault() != null)
                {
                    // Uses the "ImageEditor_Arrow" key, which GetArrowContent also uses for its
                    // "Arrow" case.
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "arrow",
                        Text = this.Localizer.GetText("ImageEditor_Arrow") ?? "Arrow",
                        IconCss = "e-icons e-arrow-right-up",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Path").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "path",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationPathText") ?? "Path",
                        IconCss = "e-icons e-critical-path",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Text").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "text",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationText") ?? "Add Text",
                        IconCss = "e-icons e-add-text",
                    });
                }
            }

            if (Toolbar != null)
            {
                if (Toolbar.Where((item) => item.Name == "Image").FirstOrDefault() != null)
                {
                    this.annotationToolbarItem.Add(new ImageEditorDropdownItem
                    {
                        ID = "image",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationImage") ?? "Add Image",
                        IconCss = "e-icons e-image",
                    });
                }
            }

            // Same fallback as for crop: an empty annotation list is replaced by all eight
            // annotation options.
            if (this.annotationToolbarItem.Count == 0)
            {
                this.annotationToolbarItem = new List<ImageEditorDropdownItem>
                {
                    new ImageEditorDropdownItem
                    {
                        ID = "pen",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationPenText") ?? "Pen",
                        IconCss = "e-icons e-free-pen",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "line",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationLineText") ?? "Line",
                        IconCss = "e-icons e-line",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "rectangle",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationRectangleText") ?? "Rectangle",
                        IconCss = "e-icons e-rectangle",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "ellipse",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationEllipseText") ?? "Ellipse",
                        IconCss = "e-icons e-circle",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "arrow",
                        Text = this.Localizer.GetText("ImageEditor_Arrow") ?? "Arrow",
                        IconCss = "e-icons e-arrow-right-up",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "path",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationPathText") ?? "Path",
                        IconCss = "e-icons e-critical-path",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "text",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationText") ?? "Add Text",
                        IconCss = "e-icons e-add-text",
                    },
                    new ImageEditorDropdownItem
                    {
                        ID = "image",
                        Text = this.Localizer.GetText("ImageEditor_AnnotationImage") ?? "Add Image",
                        IconCss = "e-icons e-image",
                    },
                };
            }

            // This runs after both menu lists are built, so with a null Toolbar those lists have
            // already fallen back to their full defaults. The default toolbar then lists eleven
            // named items.
            if (Toolbar == null)
            {
                Toolbar = new List<ImageEditorToolbarItemModel>
                {
                    new ImageEditorToolbarItemModel { Name = "Open" },
                    new ImageEditorToolbarItemModel { Name = "Zoom" },
                    new ImageEditorToolbarItemModel { Name = "Crop" },
                    new ImageEditorToolbarItemModel { Name = "Annotation" },
                    new ImageEditorToolbarItemModel { Name = "Finetune" },
                    new ImageEditorToolbarItemModel { Name = "Filter" },
                    new ImageEditorToolbarItemModel { Name = "Frame" },
                    new ImageEditorToolbarItemModel { Name = "Resize" },
                    new ImageEditorToolbarItemModel { Name = "Confirm" },
                    new ImageEditorToolbarItemModel { Name = "Reset" },
                    new ImageEditorToolbarItemModel { Name = "Save" },
                };
            }
            else if (Toolbar.Count > 0)
            {
                // A non-empty Toolbar without "Confirm" gets one inserted at index 0. This changes
                // the caller's list in place. An empty list (Count 0) is left unchanged.
                if (Toolbar.Where((item) => item.Name == "Confirm").FirstOrDefault() == null)
                {
                    Toolbar.Insert(0, new ImageEditorToolbarItemModel { Name = "Confirm" });
                }
            }

            // The field and the property now refer to the same list object, so later Toolbar.Add
            // calls are visible through both.
            this.toolbar = Toolbar;
        }

        /// <summary>
        /// Maps an English stroke-size label to its localized text. Any other input is returned
        /// unchanged. For example, "Medium" with no localized string returns "Medium", and "Tiny"
        /// returns "Tiny".
        /// </summary>
        private string GetStrokeContent(string text)
        {
            switch (text)
            {
                // "Small" is looked up under "ImageEditor_ShapeStrokeContent", not under a key
                // ending in SmallText like the other sizes.
                case "Small":
                    text = this.Localizer.GetText("ImageEditor_ShapeStrokeContent") ?? text;
                    break;

                case "X-Small":
                    text = this.Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") ?? text;
                    break;

                case "Medium":
                    text = this.Localizer.GetText("ImageEditor_ShapeStrokeMediumText") ?? text;
                    break;

                case "Large":
                    text = this.Localizer.GetText("ImageEditor_ShapeStrokeLargeText") ?? text;
                    break;

                case "X-Large":
                    text = this.Localizer.GetText("ImageEditor_ShapeStrokeXLargeText") ?? text;
                    break;

                default:
                    break;
            }

            return text;
        }

        /// <summary>
        /// Same lookup pattern for arrow-end labels. There is no default case, so any unlisted
        /// label, such as "Diamond", falls through and is returned as given.
        /// </summary>
        private string GetArrowContent(string text)
        {
            switch (text)
            {
                case "None":
                    text = this.Localizer.GetText("ImageEditor_ArrowNone") ?? text;
                    break;
                case "Bar":
                    text = this.Localizer.GetText("ImageEditor_ArrowBar") ?? text;
                    break;
                case "Arrow":
                    text = this.Localizer.GetText("ImageEditor_Arrow") ?? text;
                    break;
                case "Arrow Solid":
                    text = this.Localizer.GetText("ImageEditor_ArrowSolid") ?? text;
                    break;
                case "Circle":
                    text = this.Localizer.GetText("ImageEditor_ArrowCircle") ?? text;
                    break;
                case "Circle Solid":
                    text = this.Localizer.GetText("ImageEditor_ArrowCircleSolid") ?? text;
                    break;
                case "Square":
                    text = this.Localizer.GetText("ImageEditor_ArrowSquare") ?? text;
                    break;
                case "Square Solid":
                    text = this.Localizer.GetText("ImageEditor_ArrowSquareSolid") ?? text;
                    break;
            }

            return text;
        }

        /// <summary>
        /// This Method is mainly used for updating child property value from child component. Shouldn't use it externally.
        /// </summary>
        /// <param name="key">Child property name.</param>
        /// <param name="result">Child property value.</param>
        /// <returns>void.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UpdateChildProperties(string key, object result)
        {
            // Each case casts result to the property's type, so a value of another type throws
            // InvalidCastException. Unknown keys are ignored. Only the template update calls
            // StateHasChanged; the settings updates do not trigger a render here.
            switch (key)
            {
                case "ImageEditorTemplates":
                    this.ImageEditorTemplate = (ImageEditorTemplates)result;
                    this.StateHasChanged();
                    break;
                case "FinetuneSettings":
                    this.FinetuneSettings = (ImageEditorFinetuneSettings)result;
                    break;
                case "ZoomSettings":
                    this.ZoomSettings = (ImageEditorZoomSettings)result;
                    break;
                case "SelectionSettings":
                    this.SelectionSettings = (ImageEditorSelectionSettings)result;
                    break;
            }
        }

        /// <summary>
        /// The label and icon are stored before the script call. OnCropSelectionOpen later matches
        /// items against this stored Text. The final argument is true here, while
        /// OnAnnotationSelected passes false to the same script function.
        /// </summary>
        private async Task OnCropSelected(MenuEventArgs args)
        {
            cropSelectionContent = args.Item.Text;
            cropSelectionIcon = args.Item.IconCss;
            await this.InvokeMethod(
                "sfBlazor.ImageEditor.select",
                 this.dataId,
                 args.Item.Id,
                 true);
        }

        /// <summary>
        /// Finds the menu item whose Text equals the last crop choice. If nothing was chosen yet,
        /// or no item has that text, no script call is made. Unlike the annotation open handlers,
        /// it passes null instead of dataId as the last argument.
        /// </summary>
        private async Task OnCropSelectionOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == this.cropSelectionContent);
            if (item != null)
            {
                await this.InvokeMethod(
                "sfBlazor.ImageEditor.updateShapeStroke",
                 args.Element,
                 item.Id,
                 null);
            }
        }

        /// <summary>
        /// The order matters. The script is told about the selection first, then after the 100 ms
        /// pause the contextual items are computed and the component rerenders. Only after that
        /// rerender is the selector list sent to the script.
        /// </summary>
        private async Task OnAnnotationSelected(MenuEventArgs args)
        {
            await this.InvokeMethod(
                "sfBlazor.ImageEditor.select",
                 this.dataId,
                 args.Item.Id,
                 false);
            await Task.Delay(100);
            // Stored so OnAnnotationOpen can find this item again by its IconCss.
            this.annotationIcon = args.Item.IconCss;
            // Builds customToolbarItem and may tag items in this.Toolbar with classes. This must
            // run before Rerender and CustomToolbarItemRender, which render and send what this
            // step produced.
            this.AddContextualToolbarItem(args.Item.Id, this.Toolbar);
            await this.Rerender(false);
            await this.CustomToolbarItemRender();
        }

        /// <summary>
        /// Hands the contextual item selectors to the script, which then shows exactly those items.
        /// </summary>
        private async Task CustomToolbarItemRender()
        {
            // Sends customToolbarItem as it stands. It reflects the last AddContextualToolbarItem
            // call, so calling this first would send a stale list.
            await this.InvokeMethod("sfBlazor.ImageEditor.updateToolbar", this.dataId, this.customToolbarItem);
        }

        /// <summary>
        /// Builds the CSS selector list for the toolbar shown while shape is being edited. Named
        /// items map to built-in selectors, and unknown names are skipped. Items with a null Name
        /// are treated as custom items: each gets a per-shape class, its selector is added, and it
        /// may be copied into Toolbar. The hidden or disabled check only applies to named items, so
        /// custom items are included whatever their Visible or Disabled values.
        /// </summary>
        private void AddContextualToolbarItem(string shape, List<ImageEditorToolbarItemModel> items)
        {
            var i = 1;
            // For "image" the list starts empty. Every other shape starts with the annotation
            // button and the main separator.
            if (shape == "image") {
                this.customToolbarItem = new List<string> {
                };
            }
            else {
                this.customToolbarItem = new List<string> {
                ".e-ie-toolbar-annotation",
                ".e-ie-toolbar-main-separator",
                };
            }
            foreach (var toolbarItem in items)
            {
             if (toolbarItem.Name != null) {
            if (!toolbarItem.Visible || toolbarItem.Disabled)
            {
                continue;
            }
            // Each case uses continue, which moves on to the next toolbar item. This keeps named
            // items out of the custom-item code below the switch.
            switch (toolbarItem.Name)
            {
            case "FontFamily":
                this.customToolbarItem.Add(".e-ie-toolbar-e-font-family");
                continue;
            case "FontSize":
                this.customToolbarItem.Add(".e-ie-toolbar-e-font-size");
                continue;
            case "FontColor":
                this.customToolbarItem.Add(".e-ie-toolbar-e-font-color");
                continue;
            case "Bold":
                this.customToolbarItem.Add(".e-ie-toolbar-bold-btn");
                continue;
            case "Italic":
                this.customToolbarItem.Add(".e-ie-toolbar-italic-btn");
                continue;
            case "Duplicate":
                this.customToolbarItem.Add(".e-ie-toolbar-main-clone-btn");
                continue;
            case "Remove":
                this.customToolbarItem.Add(".e-ie-toolbar-main-delete-btn");
                continue;
            case "Text":
                this.customToolbarItem.Add(".e-ie-toolbar-main-editText-btn");
                continue;
            case "FillColor":
                this.customToolbarItem.Add(".e-ie-toolbar-e-shape-fill-color");
                continue;
            case "StrokeColor":
                // The selector depends on the shape. "path", "line" and "arrow" share the line
                // color control, and "pen" has its own. Every other shape, including "rectangle",
                // "ellipse", "text" and "image", uses the shape color control.
                switch (shape)
                {
                case "path":
                case "line":
                case "arrow":
                    this.customToolbarItem.Add(".e-ie-toolbar-e-line-color");
                    continue;
                case "pen":
                    this.customToolbarItem.Add(".e-ie-toolbar-e-pen-color");
                    continue;
                default:
                    this.customToolbarItem.Add(".e-ie-toolbar-e-shape-color");
                    continue;   
                }
            case "StrokeWidth":
                // Stroke width follows the same three-way grouping by shape as stroke color.
                switch (shape)
                {
                case "path":
                case "line":
                case "arrow":
                    this.customToolbarItem.Add(".e-ie-toolbar-e-line-size");
                    continue;
                case "pen":
                    this.customToolbarItem.Add(".e-ie-toolbar-e-pen-size");
                    continue;
                default:
                    this.customToolbarItem.Add(".e-ie-toolbar-e-shape-size");
                    continue;   
                }
            case "Start":
                this.customToolbarItem.Add(".e-ie-toolbar-e-arrow-start");
                continue;
            case "End":
                this.customToolbarItem.Add(".e-ie-toolbar-e-arrow-end");
                continue;
            case "RotateLeft":
                this.customToolbarItem.Add(".e-ie-toolbar-rotateLeft-btn");
                continue;
            case "RotateRight":
                this.customToolbarItem.Add(".e-ie-toolbar-rotateRight-btn");
                continue;
            case "HorizontalFlip":
                this.customToolbarItem.Add(".e-ie-toolbar-main-horizontalFlip-btn");
                continue;
            // VerticalFlip also adds the image separator right after its own button.
            case "VerticalFlip":
                this.customToolbarItem.Add(".e-ie-toolbar-main-verticalFlip-btn");
                this.customToolbarItem.Add(".e-ie-toolbar-main-image-separator");
                continue;
            // Transparency also adds the main separator after its button.
            case "Transparency":
                this.customToolbarItem.Add(".e-ie-toolbar-main-transparency-btn");
                this.customToolbarItem.Add(".e-ie-toolbar-main-separator");
                continue;
                    // Named items that are not listed, such as "Open" or "Crop", add no selector
                    // and get no class.
                    default:
                        continue;
            }
            }
            // Only custom items reach this point, so i counts custom items only, starting at 1.
            // Example: the second custom item for "rectangle" gets "e-ie-ct-rectangle2". The
            // class from an earlier selection is replaced and the user's own classes are kept, so
            // "foo" becomes "foo e-ie-ct-rectangle1".
            var ctClass = "e-ie-ct-" + shape + i.ToString();
            // Splitting with RemoveEmptyEntries collapses extra spaces, and a null CssClass is
            // treated as "". For example, "  foo  e-ie-ct-line3" becomes "foo e-ie-ct-rectangle1"
            // when this is the first custom item for "rectangle".
            toolbarItem.CssClass = string.Join(" ", (toolbarItem.CssClass ?? "").Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Where(cls => !cls.StartsWith("e-ie-ct-")).Append(ctClass));
            customToolbarItem.Add("." + ctClass);
            var itemExist = false;
            // Looks for a Toolbar entry whose CssClass already matches. When items is
            // this.Toolbar, as in OnAnnotationSelected, the item itself matches, so no copy is
            // added.
            foreach (var existingItem in this.Toolbar)
            {
                if (existingItem.CssClass == toolbarItem.CssClass)
                {
                    itemExist = true;
                    break;
                }
            }

            if (!itemExist)
            {
                // The copy takes the listed properties but not Name. It therefore stays a
                // null-Name custom item on later passes.
                Toolbar.Add(new ImageEditorToolbarItemModel { CssClass= toolbarItem.CssClass, Id = toolbarItem.Id, HtmlAttributes = toolbarItem.HtmlAttributes, Disabled = toolbarItem.Disabled, Type = toolbarItem.Type, Width = toolbarItem.Width, TooltipText = toolbarItem.TooltipText, Text = toolbarItem.Text, Align = toolbarItem.Align, PrefixIcon = toolbarItem.PrefixIcon, SuffixIcon = toolbarItem.SuffixIcon, ShowTextOn = toolbarItem.ShowTextOn, ShowAlwaysInPopup = toolbarItem.ShowAlwaysInPopup, Overflow = toolbarItem.Overflow, TabIndex = toolbarItem.TabIndex});
            }
            // Only custom items reach this increment, so named items never change the numbering.
            i++;
            }
        }

        /// <summary>
        /// Converts a lowercase annotation id to a ShapeType. "line" and any unlisted id, such as
        /// "image", fall to the default and return ShapeType.Line.
        /// </summary>
        private ShapeType GetShapeType(string shape)
        {
            ShapeType shapeType;
            switch (shape)
            {
                case "rectangle":
                    shapeType = ShapeType.Rectangle;
                    break;

                case "arrow":
                    shapeType = ShapeType.Arrow;
                    break;

                case "ellipse":
                    shapeType = ShapeType.Ellipse;
                    break;

                case "path":
                    shapeType = ShapeType.Path;
                    break;

                case "text":
                    shapeType = ShapeType.Text;
                    break;

                case "pen":
                    shapeType = ShapeType.FreehandDraw;
                    break;

                default:
                    shapeType = ShapeType.Line;
                    break;
            }

            return shapeType;
        }

        /// <summary>
        /// Passes null as the item id, so no menu item is named. Only the element and dataId reach
        /// the script.
        /// </summary>
        private async Task OnDefAnnotationOpen(OpenCloseMenuEventArgs args)
        {
            await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateShapeStroke",
                  args.Element,
                  null,
                  this.dataId);
        }

        /// <summary>
        /// Matches on IconCss rather than Text, using the icon stored by OnAnnotationSelected. If
        /// nothing was selected yet, or no icon matches, the script is not called.
        /// </summary>
        private async Task OnAnnotationOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.IconCss == this.annotationIcon);
            if (item != null) {
                await this.InvokeMethod(
                "sfBlazor.ImageEditor.updateShapeStroke",
                 args.Element,
                 item.Id,
                 this.dataId);
            }
        }

        /// <summary>
        /// Sends the chosen item's Text, not its Id, as the save argument.
        /// </summary>
        private async Task OnSaveSelected(MenuEventArgs args)
        {
            await this.InvokeMethod(
                "sfBlazor.ImageEditor.save",
                 this.dataId,
                 args.Item.Text);
        }

        /// <summary>
        /// Sends the new hex color for the font color control, then stores it in strokeColorValue.
        /// Finally it toggles the font color dropdown.
        /// </summary>
        private async Task OnFontColorChanged(ColorPickerEventArgs args)
        {
            await this.InvokeMethod(
                           "sfBlazor.ImageEditor.updateFontColor",
                           this.dataId,
                         ".e-ie-toolbar-e-font-color",
                        args.CurrentValue.Hex);
            this.strokeColorValue = args.CurrentValue.Hex;
            this.fontColorDropdownButton.CustomDropdownButton.Toggle();
        }

        /// <summary>
        /// Highlights the current font family by matching Text against fontFamilyContent, which
        /// OnFontFamilySelected stores.
        /// </summary>
        private async Task OnFontFamilyOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == this.fontFamilyContent);
            if (item != null)
            {
                await this.InvokeMethod(
                    "sfBlazor.ImageEditor.updateShapeStroke",
                     args.Element,
                     item.Id,
                     null);
            }
        }

        /// <summary>
        /// The Text is stored for OnFontFamilyOpen, while the script receives the item's Id.
        /// </summary>
        private async Task OnFontFamilySelected(MenuEventArgs args)
        {
            this.fontFamilyContent = args.Item.Text;
            await this.InvokeMethod(
                           "sfBlazor.ImageEditor.updateFontFamily",
                           this.dataId,
                           args.Item.Id);
        }

        /// <summary>
        /// Works like OnFontFamilyOpen, but uses fontSizeContent, which OnFontSizeSelected stores.
        /// </summary>
        private async Task OnFontSizeOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == this.fontSizeContent);
            if (item != null)
            {
            await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateShapeStroke",
                  args.Element,
                  item.Id,
                  null);
            }
        }

        /// <summary>
        /// Unlike font family, the script receives the item's Text as the size, not its Id.
        /// </summary>
        private async Task OnFontSizeSelected(MenuEventArgs args)
        {
            this.fontSizeContent = args.Item.Text;
            await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateFontSize",
                  this.dataId,
                  args.Item.Text);
        }

        /// <summary>
        /// penStrokeContent is the value OnPenStrokeOpen matches against. The script receives the
        /// item's Id as the width.
        /// </summary>
        private async Task OnPenSizeSelected(MenuEventArgs args)
        {
            this.penStrokeContent = args.Item.Text;
            await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updatePenStrokeWidth",
                  this.dataId,
                  args.Item.Id);
        }

        /// <summary>
        /// Stores into shapeStrokeContent, the same field OnShapeStrokeOpen reads. The width sent
        /// to the script is the item's Id.
        /// </summary>
        private async Task OnLineSizeSelected(MenuEventArgs args)
        {
            this.shapeStrokeContent = args.Item.Text;
            await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateStrokeWidth",
                  this.dataId,
                  args.Item.Id);
        }

        /// <summary>
        /// Highlights the stroke size last chosen through OnLineSizeSelected, matched by Text. If
        /// there is no match, no script call is made.
        /// </summary>
        private async Task OnShapeStrokeOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == this.shapeStrokeContent);
            if (item != null)
            {
                        await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateShapeStroke",
                  args.Element,
                  item.Id,
                  null);
            }
        }

        /// <summary>
        /// Same as OnShapeStrokeOpen but for the pen size menu, matching against penStrokeContent.
        /// </summary>
        private async Task OnPenStrokeOpen(OpenCloseMenuEventArgs args)
        {
            var item = args.Items.FirstOrDefault(item => item.Text == this.penStrokeContent);
            if (item != null)
            {
                        await this.InvokeMethod(
                 "sfBlazor.ImageEditor.updateShapeStroke",
                  args.Element,
                  item.Id,
                  null);
            }
        }

    }
}
