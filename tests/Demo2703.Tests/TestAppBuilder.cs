/*
 * Builds the headless Avalonia app for the tests, with Skia rendering real drawing, and registers
 * Picker as the storage provider factory so that file pickers return Picker.Picked.
 */
using Avalonia;
using Avalonia.Controls.Platform;
using Avalonia.Headless;
using Demo2703.Tests;
using System.Reflection;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(TestAppBuilder))]
// All tests share Helper's one database context.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Demo2703.Tests;

public class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
        .UseSkia()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
        .With(DispatchProxy.Create<IStorageProviderFactory, AddEditTests.Picker>());
}
