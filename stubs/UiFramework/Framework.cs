// Stand-in for the UI framework's shared types, written for this project from the image editor's calls:
// themes, id generation, the localizer contract and the page-script paths.
using System;

namespace Syncfusion.Blazor
{
    public enum Theme
    {
        Fluent,
        Bootstrap5,
        Bootstrap4,
        Bootstrap,
        Material,
        Bootstrap5Dark,
        FluentDark,
        Tailwind,
        Material3,
    }

    /// <summary>Gives the localized text of a key, or null where there is none.</summary>
    public interface ISyncfusionStringLocalizer
    {
        string GetText(string key);
    }

    public static class SfBaseUtils
    {
        public static string GenerateID(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N");
    }
}

namespace Syncfusion.Blazor.Internal
{
    public enum SfScriptModules
    {
        None,
        ImageEditor,
    }

    internal static class SfScriptModulesPath
    {
        internal static string Of(SfScriptModules module) => module switch
        {
            SfScriptModules.ImageEditor => "./_content/UiFramework/scripts/sf-image-editor.js",
            _ => throw new ArgumentOutOfRangeException(nameof(module)),
        };
    }
}
