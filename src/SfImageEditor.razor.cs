/*
 * Holds the image editor's public settings, its starting UI state, and the bridges from
 * script-side events to the user's event callbacks. Each Raise method runs the matching user
 * handler only when one is registered and the action string matches its expected name. It then
 * returns the same argument object, so the caller sees any changes the handler made. The Created
 * event fires either after the first render or from BottomToolbarCreated, depending on IsDevice
 * and whether a toolbar template is supplied. BottomToolbarCreated also records the crop and frame
 * features and then calls the script setup functions in a fixed order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.Inputs;
using System.Drawing;
using Syncfusion.Blazor.Internal;
using Syncfusion.Blazor.SplitButtons;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Navigations;
using System.Timers;

namespace Syncfusion.Blazor.ImageEditor
{
    /// <summary> 
    /// The `SfImageEditor` component is used for editing and enhancing image.
    /// </summary>
    public partial class SfImageEditor : SfBaseComponent
    {
        #region Parameters

        /// <summary>
        /// Sets true to enable or disable the Image Editor component.
        /// </summary>
        /// <value>
        /// Defaults to `true`.
        /// <default name="Enabled"/>
        /// </value>
        [Parameter]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Specifies the height of the Image Editor component.
        /// </summary>
        /// <value>
        /// Defaults to `100%`.
        /// <default name="Height"/>
        /// </value>
        [Parameter]
        public string Height { get; set; } = "100%";

        /// <summary>
        /// Specifies the theme to be applied on the Image Editor Components. By default, it uses Material theme.
        /// It has the following built-in themes.
        /// <para>
        /// 1. 'fluent'
        /// 2. 'bootstrap5'
        /// 3. 'bootstrap4'
        /// 4. 'bootstrap'
        /// 5. 'material'
        /// 6. 'bootstrap5dark'
        /// 7. 'fluent-dark'
        /// 8. 'tailwind'
        /// 9. 'material3'
        /// </para>
        /// </summary>
        /// <value>
        /// Defaults to `Theme.Material3`.
        /// <default name="Theme"/>
        /// </value>
        [Parameter]
        public Theme Theme { get; set; } = Theme.Material3;

        /// <summary>
        /// Specifies the width of the Image Editor component.
        /// </summary>
        /// <value>
        /// Defaults to `100%`.
        /// <default name="Width"/>
        /// </value>
        [Parameter]
        public string Width { get; set; } = "100%";

        /// <summary>
        /// Specifies whether the undo and redo actions are allowed in the Image Editor component or not.
        /// </summary>
        /// <value>
        /// Defaults to `true`.
        /// <default name="AllowUndoRedo"/>
        /// </value>
        [Parameter]
        public bool AllowUndoRedo { get; set; } = true;

        /// <summary>
        /// Specifies whether the quick access toolbar is shown or not.
        /// </summary>
        /// <value>
        /// Defaults to `true`.
        /// <default name="ShowQuickAccessToolbar"/>
        /// </value>
        [Parameter]
        public bool ShowQuickAccessToolbar { get; set; } = true;

        /// <summary>
        /// A unique value for each instance, so script calls such as canvasToolbarCreated and
        /// bottomToolbarCreated act on this editor and not another one on the page.
        /// </summary>
        internal string dataId = "sfImageEditor-" + Guid.NewGuid().ToString();

        private string ID = SfBaseUtils.GenerateID("imageEditor");

        private string mainCls = "e-image-editor e-control";

        private string mainDivOpacity = "1";

        private string strokeColorValue = "#fff";

        private string fillColorValue = "";

        private string frameColorValue = "#fff";

        private string frameGradientValue = "";

        /// <summary>
        /// Starting frame option labels shown in the frame settings; the size, inset and offset
        /// begin at 20 percent, and the radius begins at 0 percent.
        /// </summary>
        private string frameSizeContent = "20%";

        private string frameInsetContent = "20%";

        private string frameOffsetContent = "20%";

        private string frameRadiusContent = "0%";

        private string frameAmountContent = "1";

        private string frameBorderContent = "Solid";

        private string fontSizeContent = "3";

        private string cropSelectionIcon = "e-icons e-custom";

        /// <summary>
        /// Starts equal to cropSelectionIcon, so the current and previous crop selections begin as
        /// the same custom choice.
        /// </summary>
        private string previousCropSelectionIcon = "e-icons e-custom";

        /// <summary>
        /// The slider starts at 1 within a range of -100 to 100, so it can go in either direction
        /// from near zero.
        /// </summary>
        private int sliderValue = 1;

        private int sliderMin = -100;

        private int sliderMax = 100;

        /// <summary>
        /// The base render logic runs first, and Created is raised at most once here, on the first
        /// render only.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (firstRender)
            {
                // On a device without a toolbar template, Created is left to BottomToolbarCreated,
                // so it waits until the bottom toolbar exists. With unchanged IsDevice and
                // template values, only one of the two places fires it.
                if (Delegates?.Created.HasDelegate == true  && (ImageEditorTemplate?.ToolbarTemplate != null || !IsDevice))
                {
                    await Delegates.Created.InvokeAsync();
                }
            }
        }

        private Dictionary<string, object> attributes = new Dictionary<string, object>();

        private Dictionary<string, object> toolbarAttributes = new Dictionary<string, object>();

        private Dictionary<string, object> bottomToolbarAttributes = new Dictionary<string, object>();

        private Dictionary<string, object> canvasToolbarAttributes = new Dictionary<string, object>();

        /// <summary>
        /// Attributes for a numeric input that limit typed text to four characters.
        /// </summary>
        private Dictionary<string, object> NumAttr = new Dictionary<string, object>() { { "maxlength", "4" } };

        /// <summary>
        /// The args object is returned whether or not the handler ran, so callers can always read
        /// the result. Any action other than "click" skips the handler.
        /// </summary>
        internal async Task<ImageEditorClickEventArgs> RaiseClickCallBack(string action, ImageEditorClickEventArgs args)
        {
            if (Delegates?.Clicked.HasDelegate == true && action == "click")
            {
                await Delegates.Clicked.InvokeAsync(args);
            }

            return args;
        }

        /// <summary>
        /// Same pattern as the click bridge: Cropping runs only for the "OnCrop" action, and the
        /// returned args carry the handler's changes back to the caller.
        /// </summary>
        internal async Task<CropEventArgs> RaiseCropCallBack(string action, CropEventArgs args)
        {
            if (Delegates?.Cropping.HasDelegate == true && action == "OnCrop")
            {
                await Delegates.Cropping.InvokeAsync(args);
            }

            return args;
        }

        internal async Task<FlipEventArgs> RaiseFlipCallBack(string action, FlipEventArgs args)
        {
            if (Delegates?.Flipping.HasDelegate == true && action == "OnFlip")
            {
                await Delegates.Flipping.InvokeAsync(args);
            }

            return args;
        }

        internal async Task RaiseMenuSelectedCallBack(MenuEventArgs args)
        {
            // Menu items tagged "basic-filter" or "transform-option" are turned into a toolbar
            // click. The item Id is the element's data-menu-item value, so both menus share the
            // toolbar click handling. For example, an item with data-menu-item "x" reaches
            // ToolbarItemClicked with Item.Id "x".
            if (args.Element != null && args.Element.GetAttribute("data-menu").Equals("basic-filter"))
            {
                ToolbarEventArgs toolbarArgs = new ToolbarEventArgs();
                toolbarArgs.ToolBarItem = args.Element.GetAttribute("data-menu-item");
                toolbarArgs.Event = args.Event;
                await Delegates.ToolbarItemClicked.InvokeAsync(new ClickEventArgs() { Item = new ItemModel() { Id = toolbarArgs.ToolBarItem } });
            }
            else if (args.Element != null && args.Element.GetAttribute("data-menu").Equals("transform-option"))
            {
                ToolbarEventArgs toolbarArgs = new ToolbarEventArgs();
                toolbarArgs.ToolBarItem = args.Element.GetAttribute("data-menu-item");
                toolbarArgs.Event = args.Event;
                await Delegates.ToolbarItemClicked.InvokeAsync(new ClickEventArgs() { Item = new ItemModel() { Id = toolbarArgs.ToolBarItem } });
            }
        }

        /// <summary>
        /// Unlike the other bridges, this one returns nothing, because the caller does not read the
        /// args back.
        /// </summary>
        internal async Task RaiseFileOpenCallBack(string action, FileOpenEventArgs args)
        {
            if (Delegates?.FileOpened.HasDelegate == true && action == "FileOpened")
            {
                await Delegates.FileOpened.InvokeAsync(args);
            }
        }

        /// <summary>
        /// The returned args let the save caller check what the Saving handler changed before it
        /// continues.
        /// </summary>
        internal async Task<SaveEventArgs> RaiseBeforeSaveCallBack(string action, SaveEventArgs args)
        {
            if (Delegates?.Saving.HasDelegate == true && action == "BeforeSave")
            {
                await Delegates.Saving.InvokeAsync(args);
            }

            return args;
        }

        /// <summary>
        /// The toolbar features (crop, frame) that BottomToolbarCreated has set up.
        /// </summary>
        private List<string> CheckUpdates;

        /// <summary>
        /// Starts the Destroyed handler, if one is registered, without waiting for it to finish.
        /// </summary>
        private void InvokeDestroyed(Task task)
        {
            if (Delegates?.Destroyed.HasDelegate == true)
            {
                Delegates.Destroyed.InvokeAsync().GetAwaiter();
            }
        }

        /// <summary>
        /// Runs once the bottom toolbar exists. On a device without a toolbar template it raises
        /// the Created event that OnAfterRenderAsync held back, and then it prepares the crop and
        /// frame features before the toolbar setup scripts run.
        /// </summary>
        private async Task BottomToolbarCreated()
        {
            if (this.Delegates?.Created.HasDelegate == true && this.IsDevice && ImageEditorTemplate?.ToolbarTemplate == null)
            {
                await this.Delegates.Created.InvokeAsync();
            }

            // A null Toolbar means the default item set, which counts as having crop. A custom
            // list counts only if an item's PrefixIcon is exactly "e-ie-crop".
            if (Toolbar == null || (Toolbar != null && Toolbar.Find(toolbarItem => toolbarItem.PrefixIcon == "e-ie-crop") != null))
            {
                // The list is created on first use, so it stays null when neither crop nor frame
                // is present.
                CheckUpdates ??= new List<string>();
                CheckUpdates.Add("CropObject");
                await InvokeMethod("sfBlazor.ImageEditor.updateCrop", true);
            }
            // Same check as for crop, using the "e-ie-frame" icon, so frame setup runs only when
            // the toolbar offers frame.
            if (Toolbar == null || (Toolbar != null && Toolbar.Find(toolbarItem => toolbarItem.PrefixIcon == "e-ie-frame") != null))
            {
                CheckUpdates ??= new List<string>();
                CheckUpdates.Add("FrameObject");
                await InvokeMethod("sfBlazor.ImageEditor.updateFrame");
            }
            // The canvas toolbar is set up before the bottom toolbar, and both calls come after
            // any crop and frame updates above.
            await InvokeMethod("sfBlazor.ImageEditor.canvasToolbarCreated", dataId); 

            await this.InvokeMethod("sfBlazor.ImageEditor.bottomToolbarCreated", this.dataId);
        }
        #endregion
    }
}
