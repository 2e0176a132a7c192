/*
 * Exercises how a running action records warnings, errors and status lines, how it moves its
 * NotificationStatus, and how it tags the last output line with a task percentage. The constructor
 * subscribes to the action's events and appends a label to raised for each event. Tests can then
 * check which events fired, and in what order, alongside the stored messages and lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data;
using Xunit;

namespace BraviDor.Tests.Data;

/// <summary>Job 8: notifications of a running action (messages, status, task percentages).</summary>
public class NotificationTests
{
    private readonly NotificationPoshAction action = new();
    private readonly List<string> raised = new();

    public NotificationTests()
    {
        // Message events carry MessageEventArgs whose Caption is the full stored key, so a raise
        // can be matched against the dictionary key.
        action.HandleAddWarningMessage += (_, e) => raised.Add("warning " + ((MessageEventArgs)e).Caption);
        action.HandleAddErrorMessage += (_, e) => raised.Add("error " + ((MessageEventArgs)e).Caption);
        action.HandleSetFinish += (_, _) => raised.Add("finish");
        action.HandleUpdateDisplay += (_, _) => raised.Add("update");
    }

    [Fact]
    public void Messages_AreKeyedByCaptionAndTime_AndMoveTheStatus()
    {
        Assert.Equal(NotificationStatus.Processing, action.NotificationStatus);

        action.AddWarningMessage("disk almost full", "Copy");
        var warning = Assert.Single(action.GetWarningMessages());
        // A key is the caption, " - ", then the time down to milliseconds, as in "Copy -
        // 09:05:07:250". An error added without a caption uses "Error".
        Assert.Matches(@"^Copy - \d\d:\d\d:\d\d:\d\d\d$", warning.Key);
        Assert.Equal("disk almost full", warning.Value);
        Assert.Equal(NotificationStatus.Warning, action.NotificationStatus);

        action.AddErrorMessage("copy failed");
        Assert.Matches(@"^Error - \d\d:\d\d:\d\d:\d\d\d$", Assert.Single(action.GetErrorMessages()).Key);
        Assert.Equal(NotificationStatus.Error, action.NotificationStatus);

        // A warning after an error sets the status back to Warning, so while running the status
        // follows the latest message, not the worst one.
        action.AddWarningMessage("late warning");
        Assert.Equal(NotificationStatus.Warning, action.NotificationStatus);
        // The first two raises are the warning and then the error, each labelled with its stored
        // key.
        Assert.Equal(new[] { "warning " + warning.Key, "error " + action.GetErrorMessages().Keys.Single() }, raised.Take(2));
    }

    [Theory]
    [InlineData(false, false, NotificationStatus.Done)]
    [InlineData(false, true, NotificationStatus.Warning)]
    [InlineData(true, true, NotificationStatus.Error)]
    public void SetFinish_ErrorOverWarningOverDone(bool error, bool warning, NotificationStatus expected)
    {
        // The error is added before the warning, which shows that SetFinish picks by severity
        // (error, then warning, then done) and not by the most recent message.
        if (error) action.AddErrorMessage("e");
        if (warning) action.AddWarningMessage("w");

        action.SetFinish();

        Assert.Equal(expected, action.NotificationStatus);
        Assert.True(action.ActionIsFinished);
        Assert.Equal("finish", raised.Last());
    }

    [Fact]
    public void SetTaskPercentage_TagsTheLastLine()
    {
        // With no line yet, the 5 has nothing to tag. The line shows the later 7, padded to two
        // digits as [07%].
        action.SetTaskPercentage(5);
        action.AddStatus("Copy files");
        action.SetTaskPercentage(7);
        var line = action.GetOutputLines().Single();
        Assert.Equal(("[07%] Copy files", OutputTaskStatus.Start), (line.Task, line.Status));

        action.SetTaskPercentage(42);
        Assert.Equal("[42%] Copy files", line.Task);
        // A value of 100 widens to three digits. After reaching 100 the line stays at Success,
        // even when a lower value such as 50 retags the text.
        action.SetTaskPercentage(100);
        Assert.Equal("[100%] Copy files", line.Task);
        action.SetTaskPercentage(50);
        Assert.Equal(("[50%] Copy files", OutputTaskStatus.Success), (line.Task, line.Status));
        // Exactly four updates are raised, matching the four percentage sets made while a line
        // existed.
        Assert.Equal(4, raised.Count(r => r == "update"));

        action.AddStatus("Go");
        // Setting 10 after the previous line reached 100 leaves the new line "Go" without a
        // percentage tag.
        action.SetTaskPercentage(10);
        Assert.Equal("Go", action.GetOutputLines().Last().Task);
    }

    [Fact]
    public void StatusLines_AddCloseAndWarn()
    {
        // Closing when no line is open, and adding an empty text, both add nothing.
        action.CloseStatus(true);
        action.AddStatus("");
        Assert.Empty(action.GetOutputLines());

        action.AddStatus("Step one");
        action.CloseStatus(true);
        action.AddStatus("Step two");
        action.CloseStatus(false);
        action.AddStatusInfo("Note");
        action.AddStatusWarning("Careful");
        // A null warning text still adds a Warning line. Status lines never enter the warning
        // messages and never change NotificationStatus.
        action.AddStatusWarning(null);

        Assert.Equal(new[] { OutputTaskStatus.Success, OutputTaskStatus.Error, OutputTaskStatus.Info, OutputTaskStatus.Warning },
            action.GetOutputLines().Select(l => l.Status));
        Assert.Empty(action.GetWarningMessages());
        Assert.Equal(NotificationStatus.Processing, action.NotificationStatus);
    }
}
