using Avalonia;
using Avalonia.Headless;
using Demo2703.Tests;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(TestAppBuilder))]
// All tests share Helper's one database context.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Demo2703.Tests;

public class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
        .UseSkia()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });
}
