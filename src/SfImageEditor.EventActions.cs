/*
 * Passes editor events from the script side to the user callbacks held in Delegates, then hands
 * each event's args back to the caller with any changes the callbacks made. Every callback is
 * raised only when Delegates is not null and that callback has a delegate. When the quick access
 * toolbar opens, hidden named items are removed and unnamed custom items are copied into
 * QuickAccessToolbar, with duplicates filtered out by a generated CSS class. A toolbar click
 * updates the frame, crop and styling display fields, raises the click callback, and forwards most
 * item ids to script functions keyed by dataId.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor;
using Syncfusion.Blazor.ImageEditor;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.SplitButtons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
namespace Syncfusion.Blazor.ImageEditor
{
    public partial class SfImageEditor : SfBaseComponent
    {
        /// <summary>
        /// It is used to handle the Quick Access Toolbar opening event action.
        /// </summary>
        /// <param name="args">QuickAccessToolbarEventArgs</param>
        internal async Task<QuickAccessToolbarEventArgs> QuickAccessToolbarOpeningAction(QuickAccessToolbarEventArgs args)
        {
            // The user callback runs first, so any items it adds or hides in ToolbarItems are
            // handled by the pruning and copying below.
            if (this.Delegates != null && this.Delegates.QuickAccessToolbarOpening.HasDelegate)
            {
                await this.Delegates.QuickAccessToolbarOpening.InvokeAsync(args);
            }

            if (args != null && args.ToolbarItems != null)
            {
                // Only unnamed items advance this counter, starting at 1. With shape Rectangle,
                // the first two custom items get the classes "e-ie-qat e-ie-qt-Rectangle1" and
                // "e-ie-qat e-ie-qt-Rectangle2".
                int count = 1;
                for (var i = 0; i < args.ToolbarItems.Count; i++)
                {
                    var item = args.ToolbarItems[i];
                    // Items that have a Name are only checked for visibility here; they are never
                    // copied into QuickAccessToolbar.
                    if (item.Name != null)
                    {
                        if (!item.Visible)
                        {
                            args.ToolbarItems.RemoveAt(i);
                            // Stepping i back after RemoveAt makes the item that shifted down into
                            // slot i get checked. For example, removing index 2 of 5 moves the old
                            // index 3 into index 2.
                            i--;
                        }
                    }
                    else
                    {
                        // The generated class comes first, and any class the item already had is
                        // appended after a space.
                        item.CssClass = string.IsNullOrEmpty(item.CssClass) ? "e-ie-qat e-ie-qt-" + args.Shape.ToString() + count.ToString() : "e-ie-qat e-ie-qt-" + args.Shape.ToString() + count.ToString() + " " + item.CssClass;
                        bool itemExist = false;
                        // Matching on the full class, which includes the shape name and the item's
                        // position, means a custom item for the same shape is added only once when
                        // the toolbar is opened again.
                        foreach (var toolBarItem in this.QuickAccessToolbar)
                        {
                            if (toolBarItem.CssClass == item.CssClass)
                            {
                                itemExist = true;
                                break;
                            }
                        }

                        if (!itemExist)
                        {
                            // The fields are copied into a new model, so later changes to the args
                            // item do not reach the stored entry.
                            this.QuickAccessToolbar.Add(
                                new ImageEditorToolbarItemModel()
                                {
                                    CssClass = item.CssClass,
                                    Id = item.Id,
                                    HtmlAttributes = item.HtmlAttributes,
                                    Disabled = item.Disabled,
                                    Type = item.Type,
                                    Width = item.Width,
                                    TooltipText = item.TooltipText,
                                    Text = item.Text,
                                    Align = item.Align,
                                    PrefixIcon = item.PrefixIcon,
                                    SuffixIcon = item.SuffixIcon,
                                    ShowTextOn = item.ShowTextOn,
                                    ShowAlwaysInPopup = item.ShowAlwaysInPopup,
                                    Overflow = item.Overflow,
                                    TabIndex = item.TabIndex
                                });
                        }

                        count++;
                    }
                }

                // Re-renders so that newly added quick access items show up.
                this.StateHasChanged();
            }

            return args;
        }

        /// <summary>
        /// It is used to handle the Rotate event action.
        /// </summary>
        /// <param name="args">RotateEventArgs</param>
        internal async Task<RotateEventArgs> RotateEventAction(string action, RotateEventArgs args)
        {
            // Rotating is raised only for the "OnRotate" action. Any other action string returns
            // args untouched.
            if (this.Delegates != null && this.Delegates.Rotating.HasDelegate && action == "OnRotate")
            {
                await this.Delegates.Rotating.InvokeAsync(args);
            }

            return args;
        }

        /// <summary>
        /// It is used to handle the selection change event action.
        /// </summary>
        /// <param name="args">SelectionChangeEventArgs</param>
        internal async Task<SelectionChangeEventArgs> SelectionChangeEventAction(string action, SelectionChangeEventArgs args)
        {
            // Only these two action strings raise a callback. Any other action returns args
            // unchanged.
            if (action == "OnSelectionResizeStart" && this.Delegates != null && this.Delegates.OnSelectionResizeStart.HasDelegate)
            {
                await this.Delegates.OnSelectionResizeStart.InvokeAsync(args);
            }
            else if (action == "OnSelectionResizeEnd" && this.Delegates != null && this.Delegates.OnSelectionResizeEnd.HasDelegate)
            {
                await this.Delegates.OnSelectionResizeEnd.InvokeAsync(args);
            }

            return args;
        }

        /// <summary>
        /// It is used to handle the shape change event action.
        /// </summary>
        /// <param name="args">ShapeChangeEventArgs</param>
        internal async Task<ShapeChangeEventArgs> ShapeChangeEventAction(string action, ShapeChangeEventArgs args)
        {
            // The action string picks which callback to raise: "OnShape" maps to ShapeChanging and
            // "ShapeChanged" to ShapeChanged. Unknown actions raise nothing.
            switch (action)
            {
                case "OnShapeResizeStart":
                    if (this.Delegates != null && this.Delegates.OnShapeResizeStart.HasDelegate)
                    {
                        await this.Delegates.OnShapeResizeStart.InvokeAsync(args);
                    }

                    break;
                case "OnShapeResizeEnd":
                    if (this.Delegates != null && this.Delegates.OnShapeResizeEnd.HasDelegate)
                    {
                        await this.Delegates.OnShapeResizeEnd.InvokeAsync(args);
                    }

                    break;
                case "OnShapeDragStart":
                    if (this.Delegates != null && this.Delegates.OnShapeDragStart.HasDelegate)
                    {
                        await this.Delegates.OnShapeDragStart.InvokeAsync(args);
                    }

                    break;
                case "OnShapeDragEnd":
                    if (this.Delegates != null && this.Delegates.OnShapeDragEnd.HasDelegate)
                    {
                        await this.Delegates.OnShapeDragEnd.InvokeAsync(args);
                    }

                    break;
                case "ShapeChanged":
                    if (this.Delegates != null && this.Delegates.ShapeChanged.HasDelegate)
                    {
                        await this.Delegates.ShapeChanged.InvokeAsync(args);
                    }

                    break;
                case "OnShape":
                    if (this.Delegates != null && this.Delegates.ShapeChanging.HasDelegate)
                    {
                        await this.Delegates.ShapeChanging.InvokeAsync(args);
                    }

                    break;
                default:
                    break;
            }

            return args;
        }

        /// <summary>
        ///  It is used to handle the ToolbarItemClicked event action.
        /// </summary>
        /// <param name="args">ClickEventArgs</param>
        internal async Task ToolbarItemClickedAction(ClickEventArgs args)
        {
            if (args.Item.Id == "frame")
            {
                // Opening the frame panel reads the current frame settings from the script side,
                // so the panel shows the live values.
                ImageFrameSettings frameSettings = await InvokeMethod<ImageFrameSettings>("sfBlazor.ImageEditor.getFrameSettings", false, new object[] { this.dataId });
                // Formatting with en-US keeps a period as the decimal separator whatever the
                // current culture is, so a size of 20.5 gives "20.5%".
                this.frameSizeContent = frameSettings.Size.ToString(new CultureInfo("en-US")) + "%";
                // When Inset is null, the null-conditional call yields null, and null + "%" gives
                // just "%". Offset and BorderRadius behave the same way.
                this.frameInsetContent = frameSettings.Inset?.ToString(new CultureInfo("en-US")) + "%";
                this.frameOffsetContent = frameSettings.Offset?.ToString(new CultureInfo("en-US")) + "%";
                this.frameRadiusContent = frameSettings.BorderRadius?.ToString(new CultureInfo("en-US")) + "%";
                // LineCount has no suffix, so a null count leaves this field null.
                this.frameAmountContent = frameSettings.LineCount?.ToString(new CultureInfo("en-US"));
                this.frameColorValue = frameSettings.Color;
                this.frameGradientValue = frameSettings.GradientColor;
                // Each known line style gets its localized label, falling back to the English word
                // when GetText returns null. Any other style leaves frameBorderContent as it was.
                switch (frameSettings.FrameLineStyle.ToString())
                {
                    case "Solid":
                        this.frameBorderContent = this.Localizer.GetText("ImageEditor_FrameBorderSolid") ?? "Solid";
                        break;
                    case "Dashed":
                        this.frameBorderContent = this.Localizer.GetText("ImageEditor_FrameBorderDashed") ?? "Dashed";
                        break;
                    case "Dotted":
                        this.frameBorderContent = this.Localizer.GetText("ImageEditor_FrameBorderDotted") ?? "Dotted";
                        break;
                }
            }

            // Any other id that contains "frame", in any case, resets the frame fields to fixed
            // defaults. Only "frameInset" gets a 60% offset instead of 20%.
            if (args.Item.Id != "frame" && args.Item.Id.Contains("frame", StringComparison.OrdinalIgnoreCase))
            {
                this.frameSizeContent = "20%";
                this.frameInsetContent = "20%";
                this.frameOffsetContent = args.Item.Id == "frameInset" ? "60%" : "20%";
                this.frameRadiusContent = "0%";
                this.frameAmountContent = "1";
            }

            // The resize width and height items and their inputs skip everything below, so they
            // raise no click callback and make no script call.
            if (args.Item.Id != "resizeWidth" && args.Item.Id != "resizeHeight" && args.Item.Id != "resizeWidthInput" && args.Item.Id != "resizeHeightInput")
            {
                if (this.Delegates != null && this.Delegates.ToolbarItemClicked.HasDelegate)
                {
                    // The user callback runs before ProcessFinetune and before any script call for
                    // this click.
                    await this.Delegates.ToolbarItemClicked.InvokeAsync(args);
                }

                string id = args.Item.Id;
                await this.ProcessFinetune(args.Item);
                // "annotation" is forwarded only when the previous click was "filter". "load",
                // "zoomin", "zoomout" and "cropselection" are never forwarded here. For example,
                // filter then annotation is forwarded, but annotation clicked after any other item
                // is not.
                if ((this.isFilterBtnClicked && id == "annotation") || (id != "annotation" && id != "load" && id != "zoomin" && id != "zoomout" && id != "cropselection"))
                {
                    await this.InvokeMethod("sfBlazor.ImageEditor.toolbarClicked", new object[] { this.dataId, id });
                }

                // The flag is set only after the check above, so on the next click it describes
                // the previous item.
                this.isFilterBtnClicked = id == "filter";

                // These item ids are sent to the quick access toolbar handler as well as the
                // general toolbar handler.
                if (id == "clone" || id == "delete" || id == "editText" || id == "horizontalFlip" || id == "verticalFlip" || id == "rotateLeft" || id == "rotateRight")
                {
                    await this.InvokeMethod("sfBlazor.ImageEditor.quickAccessToolbarClicked", new object[] { this.dataId, id });
                }

                // Confirming stores the current crop selection label and icon, so a later cancel
                // can restore them.
                if (id == "ok")
                {
                    this.previousCropSelectionContent = this.cropSelectionContent;
                    this.previousCropSelectionIcon = this.cropSelectionIcon;
                }

                if (id == "ok" || id == "cancel" || id == "reset")
                {
                    if (id == "cancel")
                    {
                        // Cancel brings back the label and icon saved by the last "ok".
                        this.cropSelectionContent = this.previousCropSelectionContent;
                        this.cropSelectionIcon = this.previousCropSelectionIcon;
                    }

                    if (id == "reset")
                    {
                        // Reset puts every styling and crop display field back to its default,
                        // using the localized text where GetText returns one.
                        this.frameBorderContent = this.Localizer.GetText("ImageEditor_FrameBorderSolid") ?? "Solid";
                        this.strokeColorValue = "#fff";
                        // The fill colour resets to an empty string, while the stroke colour
                        // resets to "#fff".
                        this.fillColorValue = "";
                        this.shapeStrokeContent = this.Localizer.GetText("ImageEditor_ShapeStrokeXSmallText") ?? "X-Small";
                        this.penStrokeContent = this.Localizer.GetText("ImageEditor_ShapeStrokeSmallText") ?? "Small";
                        this.arrowStartContent = this.Localizer.GetText("ImageEditor_ArrowStartContent") ?? "None";
                        this.arrowEndContent = this.Localizer.GetText("ImageEditor_ArrowEndContent") ?? "Arrow Solid";
                        this.fontFamilyContent = "Arial";
                        this.fontSizeContent = "3";
                        // The slider resets to 1 and its label to the localized brightness text.
                        this.sliderValue = 1;
                        this.sliderLabel = this.Localizer.GetText("ImageEditor_SliderLabel") ?? "Brightness";
                        this.cropSelectionContent = this.Localizer.GetText("ImageEditor_CropCustomText") ?? "Custom";
                        this.cropSelectionIcon = "e-icons e-custom";
                    }
                }
            }
        }

        /// <summary>
        /// Called after the toolbar is initialized.
        /// </summary>
        internal async Task ToolbarCreated()
        {
            // The user callback runs before the script-side toolbar setup.
            if (this.Delegates != null && this.Delegates.ToolbarCreated.HasDelegate)
            {
                await this.Delegates.ToolbarCreated.InvokeAsync();
            }

            await this.InvokeMethod("sfBlazor.ImageEditor.toolbarCreated", new object[] { this.dataId });
            // The Toolbar setting is pushed to the script only when it is set, and only after
            // toolbarCreated has run for this dataId.
            if (Toolbar != null)
                await InvokeMethod("sfBlazor.ImageEditor.updateToolbar", dataId, Toolbar);
        }
    }
}
