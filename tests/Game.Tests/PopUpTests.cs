using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>Job 21 (and issue 4): the native exit dialog shows the localization data's texts and quits only on "yes".</summary>
public class PopUpTests
{
    static Dictionary<string, string> SourceTexts([CallerFilePath] string here = "")
    {
        string file = Path.Combine(Path.GetDirectoryName(here), "..", "..", "src", "Localization.json");
        return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
    }

    [Fact]
    public void ExitDialogShowsItsTextsFromTheLocalizationDataAndQuitsOnlyOnYes()
    {
        World.Fresh();
        Dictionary<string, string> texts = SourceTexts();

        NativePopUpHandler.openExitDialogue();
        MobileNativePopups.AlertDialog dialog = MobileNativePopups.OpenDialog;
        Assert.Equal(texts["Exit_Supermall_City"], dialog.Title);
        Assert.Equal(texts["Would_you_like_to_exit_Supermall_City"], dialog.Message);
        Assert.Equal(texts["Yes_Exit"], dialog.OkButton);
        Assert.Equal(texts["Cancel_Exit"], dialog.CancelButton);

        Assert.True(MobileNativePopups.Press(1));
        Assert.Equal(0, Application.QuitCount);
        Assert.Null(MobileNativePopups.OpenDialog);

        NativePopUpHandler.openExitDialogue();
        MobileNativePopups.Press(0);
        Assert.Equal(1, Application.QuitCount);
    }
}
