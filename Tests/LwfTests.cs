using System;
using System.IO;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

/// <summary>
/// A view opened by ViewEngine loads its (placeholder) file, its module fills it from the models,
/// and a press of its button comes back from ViewEngine.TryPopEvent.
/// </summary>
[Collection("PlayerLoop")]
public class LwfTests : IDisposable
{
    public LwfTests()
    {
        PlayerLoop.Reset();
        PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "lwf-tests-" + Guid.NewGuid().ToString("N"));
        GameObject tCamera = new GameObject("LWFCamera");
        tCamera.AddComponent<Camera>();
        tCamera.AddComponent<LWFCamera>();
        CommandEngine.GetInstance().Initialize();
        LwfHandler.GetInstance().SetCommandEngine(CommandEngine.GetInstance());
        AnimalDatabaseConnector tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
        PresentationmodelInitializer.Initialize(tConnector);
        ViewEngine.GetInstance().SetPresentationDB(tConnector.GetDatabase());
    }

    public void Dispose()
    {
        ViewEngine.GetInstance().ClearView();
        AnimalDatabaseConnector.DestroyAll();
        PlayerLoop.Reset();
    }

    /// <summary>Installs an archive holding the view's .lwf, as the asset download does.</summary>
    private static void installArchive(string pPath)
    {
        string tFile = Path.Combine(Application.persistentDataPath, pPath + ".arc");
        Directory.CreateDirectory(Path.GetDirectoryName(tFile));
        using (BinaryWriter tWriter = new BinaryWriter(File.Create(tFile)))
        {
            tWriter.Write(1);
            tWriter.Write(Path.GetFileName(pPath) + ".lwf");
            tWriter.Write(3);
            tWriter.Write(new byte[] { (byte)'L', (byte)'W', (byte)'F' });
        }
    }

    [Fact]
    public void ChangedView_LoadsFillsFromItsModelAndReturnsItsButtonPress()
    {
        installArchive("Eden/Lwf/Common/Transition/CommonTransition");
        ViewEngine tEngine = ViewEngine.GetInstance();

        tEngine.ChangeView("Common.Transition");
        Assert.True(PlayerLoop.RunUntil(() => tEngine.IsPrepared("Common.Transition"), 30));

        LwfIntegration tView = tEngine.FindPreparedView("Common.Transition");
        Assert.IsType<LwfCommonTransition>(tView);
        Assert.Equal("CLOSE", PresentationCommonTransitionModel.Get().Mc);
        Assert.Equal("CLOSE", tView.lwf["CommonTransition_Mc_Frame"].currentLabel);

        tView.FireEvent("CloseEnd", null);
        PlayerLoop.Run(1);

        EventInfo tEvent;
        Assert.True(tEngine.TryPopEvent("Common.Transition", out tEvent));
        Assert.Equal("CloseEnd", tEvent.Name);
        Assert.Equal("CLOSE_END", tView.lwf["CommonTransition_Mc_Frame"].currentLabel);
        Assert.False(tEngine.TryPopEvent("Common.Transition", out tEvent));
        Assert.False(ErrorEngine.IsBusy);
        Assert.Empty(PlayerLoop.Errors);
    }
}
