using Example;
using Example.Components;
using Syncfusion.Blazor;

var builder = WebApplication.CreateBuilder(args);
// Serves the libraries' wwwroot (the page script under _content/UiFramework/) in every environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddSingleton<ISyncfusionStringLocalizer, EnglishLocalizer>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
