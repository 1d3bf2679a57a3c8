// Stand-in for the UI framework's base component, written for this project from the calls that the
// image editor makes on it: it loads the page script, calls it through the injected IJSRuntime and
// tracks parameter changes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Internal;

namespace Syncfusion.Blazor
{
    public abstract class SfBaseComponent : ComponentBase, IDisposable
    {
        private readonly TaskCompletionSource scriptReady = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        [Inject] protected IJSRuntime JSRuntime { get; set; }

        /// <summary>The page script that this component calls; it is loaded after the first render.</summary>
        protected SfScriptModules ScriptModules { get; set; }

        /// <summary>Parameters that changed in the current parameter pass, by name, with their new values; each
        /// pass gets its own dictionary, so an earlier pass that is still awaiting the script keeps its own.</summary>
        protected Dictionary<string, object> PropertyChanges { get; private set; } = new Dictionary<string, object>();

        /// <summary>The reference that the page script calls back through.</summary>
        protected DotNetObjectReference<object> DotnetObjectReference { get; private set; }

        /// <summary>True once the page script is loaded and the component was handed to it.</summary>
        protected bool IsRendered { get; private set; }

        protected override Task OnParametersSetAsync()
        {
            PropertyChanges = new Dictionary<string, object>();
            return base.OnParametersSetAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                DotnetObjectReference = DotNetObjectReference.Create<object>(this);
                await JSRuntime.InvokeAsync<IJSObjectReference>("import", SfScriptModulesPath.Of(ScriptModules));
                IsRendered = true;
                await OnAfterScriptRendered();
                scriptReady.TrySetResult();
            }
        }

        /// <summary>Runs once, after the first render, when the page script is loaded.</summary>
        internal virtual Task OnAfterScriptRendered() => Task.CompletedTask;

        /// <summary>Runs when the component is disposed.</summary>
        internal virtual void ComponentDispose()
        {
        }

        /// <summary>Records a parameter that differs from its cached value and returns the new value.</summary>
        protected T NotifyPropertyChanges<T>(string propertyName, T publicValue, T privateValue)
        {
            if (!EqualityComparer<T>.Default.Equals(publicValue, privateValue))
            {
                PropertyChanges[propertyName] = publicValue;
            }
            return publicValue;
        }

        /// <summary>Calls a page-script function; calls made before the script is loaded wait for it.</summary>
        protected async Task InvokeMethod(string methodName, params object[] methodParams)
        {
            await WaitForScript();
            await JSRuntime.InvokeVoidAsync(methodName, methodParams);
        }

        /// <summary>Calls a page-script function and returns its result; every caller passes isActionRequired false.</summary>
        protected async Task<T> InvokeMethod<T>(string methodName, bool isActionRequired, params object[] methodParams)
        {
            await WaitForScript();
            return await JSRuntime.InvokeAsync<T>(methodName, methodParams);
        }

        /// <summary>Re-renders the component, queued on its dispatcher when isAsync is true.</summary>
        internal async Task Rerender(bool isAsync)
        {
            if (isAsync)
            {
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                StateHasChanged();
            }
        }

        private Task WaitForScript() => IsRendered ? Task.CompletedTask : scriptReady.Task;

        public void Dispose()
        {
            ComponentDispose();
            DotnetObjectReference?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
