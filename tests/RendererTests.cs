/*
 * Drives the renderer branch of the program's entry point with scripted input lines and checks
 * what it prints and returns. App calls become process-message lines, navigations print cancelled
 * or navigated, and an unknown app member is expected to end with exit code 3.
 */
using System;
using System.IO;
using Infragistics.Prototypes.Shell.Win.Render;
using Xunit;

// Starts the program as it starts itself, with the console as the channel to the browser process.
// These tests redirect the console, so they stay in this one class and never run at once.
public class RendererTests
{
    /// <summary>
    /// Swaps Console.In and Console.Out for a reader over the input and a writer using "\n"
    /// newlines, so the expected strings hold on any platform. It then invokes the assembly's entry
    /// point with "--type=renderer" and restores both streams in finally, so the console is put
    /// back even when the entry point throws.
    /// </summary>
    private static int Run(string input, out string output)
    {
        var reader = Console.In;
        var writer = Console.Out;
        var printed = new StringWriter { NewLine = "\n" };
        try
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(printed);
            return (int)typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--type=renderer" } });
        }
        finally
        {
            Console.SetIn(reader);
            Console.SetOut(writer);
            output = printed.ToString();
        }
    }

    [Fact]
    public void AppCallsBecomeProcessMessages()
    {
        // Two calls on one line each give their own message line, and numeric arguments follow the
        // name in argument order, as in "resize 800 600".
        var exitCode = Run("app.resize(800, 600)\napp.log(); app.close()\napp.error()\napp.previewLoaded()\n", out var output);

        Assert.Equal(0, exitCode);
        Assert.Equal("resize 800 600\nlog\nclose\nerror\npreviewLoaded\n", output);
    }

    [Fact]
    public void AppCallsOutliveAnotherBrowsersDestruction()
    {
        // Browser 2 is created and destroyed before browser 1 is selected again, so the single
        // close line shows that a call from browser 1 still reaches the channel afterwards.
        var exitCode = Run("browser 2\ndestroy 2\nbrowser 1\napp.close()\n", out var output);

        Assert.Equal(0, exitCode);
        Assert.Equal("close\n", output);
    }

    [Fact]
    public void LinkClicksAndFormSubmissionsAreCancelled()
    {
        var exitCode = Run("navigate LinkClicked\nnavigate FormSubmitted\nnavigate FormResubmitted\nnavigate Reload\nnavigate BackForward\nnavigate Other\n", out var output);

        Assert.Equal(0, exitCode);
        Assert.Equal("cancelled\ncancelled\ncancelled\nnavigated\nnavigated\nnavigated\n", output);
    }

    [Fact]
    public void ScriptFaultEndsWithUnknownError()
    {
        Assert.Equal(3, Run("app.missing()\n", out _));
    }
}
