/*
 * Starts the example WebAssembly app with the Embeds component mounted on the #app element and the
 * library's two services registered once per scope.
 */
using Jalnovik.Blazor.JSInterop;
using Jalnovik.Blazor.WebEmbedded;
using Jalnovik.Blazor.WebEmbedded.Example;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<Embeds>("#app");

builder.Services.AddScoped<IDomFileInjector, DomFileInjector>();
builder.Services.AddScoped<IWebEmbedded, WebEmbeddedJSRuntime>();

await builder.Build().RunAsync();
