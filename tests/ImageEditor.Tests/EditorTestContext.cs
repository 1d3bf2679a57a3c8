using System.Collections.Generic;
using System.Linq;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor;
using Syncfusion.Blazor.ImageEditor;

namespace ImageEditor.Tests;

/// <summary>
/// Renders SfImageEditor as a host does: loose JS interop (the script import and initialize answer
/// with defaults) and a string localizer that knows only the texts a test puts in <see cref="Texts"/>.
/// </summary>
public abstract class EditorTestContext : BunitContext
{
    protected const string Fn = "sfBlazor.ImageEditor.";

    protected Dictionary<string, string> Texts { get; } = new();

    protected EditorTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<ISyncfusionStringLocalizer>(new Localizer(Texts));
    }

    /// <summary>
    /// Renders the editor and lets its first parameter pass finish: that pass waits for the script,
    /// and its rest is queued on the renderer once initialize has answered.
    /// </summary>
    protected IRenderedComponent<SfImageEditor> RenderEditor(System.Action<ComponentParameterCollectionBuilder<SfImageEditor>> parameters = null)
    {
        var cut = Render<SfImageEditor>(parameters ?? (_ => { }));
        cut.InvokeAsync(() => { }).GetAwaiter().GetResult();
        return cut;
    }

    /// <summary>The calls of one script function, e.g. Calls("open").</summary>
    protected IReadOnlyList<JSRuntimeInvocation> Calls(string function) => JSInterop.Invocations[Fn + function];

    /// <summary>The arguments of the last call of one script function.</summary>
    protected object[] Args(string function) => Calls(function).Last().Arguments.ToArray();

    private sealed class Localizer(Dictionary<string, string> texts) : ISyncfusionStringLocalizer
    {
        public string GetText(string key) => texts.TryGetValue(key, out var text) ? text : null;
    }
}
