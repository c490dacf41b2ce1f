/*
 * Checks the app's UI components by building them in a fresh scene, setting their public fields,
 * and running one frame so their start-up code runs. Each test then triggers them by calling their
 * methods or by sending "OnMouseDown", and checks active flags, material colours, toggles, screen
 * settings and requested levels. Anything read at start-up, such as the toggles' pages or the
 * language, must be set before the first frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class UiTests : SceneTest
{
    /// <summary>
    /// Makes empty objects named "obj0", "obj1" and so on, used as plain targets whose active flag
    /// the components switch.
    /// </summary>
    static GameObject[] Objects(int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
            objects[i] = new GameObject("obj" + i);
        return objects;
    }

    [Fact]
    public void ColourClickStepsToTheNextAndWraps()
    {
        ClickChangeColor click = Add<ClickChangeColor>();
        click.colors = new[] { new Color { r = 1 }, new Color { g = 1 }, new Color { b = 1 } };
        MeshRenderer renderer = Add<MeshRenderer>();
        renderer.materials = new[] { new Material(), new Material() };
        click.objChange = new[] { new ObjChangeColor { obj = renderer.gameObject, materialIndex = 1 } };
        PlayerLoop.RunFrame();
        // The colour is checked before each click, so clicks 0 to 3 expect indices 0, 1, 2 and
        // then 0 again. That last check shows the step wraps from the end of the three colours
        // back to the start.
        foreach (int expected in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(click.colors[expected], renderer.materials[1].color);
            click.gameObject.SendMessage("OnMouseDown");
        }
    }

    [Fact]
    public void BuildingShowsOneFloorAndTheOtherFloorsButtons()
    {
        ClickChangeBuildingLayer building = Add<ClickChangeBuildingLayer>();
        building.buildings = Objects(3);
        building.ui = Objects(3);
        PlayerLoop.RunFrame();
        // Floor 0 is the state left by the first frame alone. Floor 3 is past the three entries,
        // so the assertion expects every building hidden and every button shown.
        foreach (int floor in new[] { 0, 2, 3 })
        {
            if (floor > 0)
                building.SetLayer(floor);
            for (int x = 0; x < 3; x++)
                Assert.Equal((x == floor, x != floor), (building.buildings[x].activeSelf, building.ui[x].activeSelf));
        }
    }

    [Fact]
    public void ToggleShowsThePanelWhileOn()
    {
        CheckSetUI check = Add<CheckSetUI>();
        check.Check = Add<Toggle>();
        check.Check.isOn = true;
        check.obj = new GameObject("panel");
        check.obj.SetActive(false);
        PlayerLoop.RunFrame();
        Assert.True(check.obj.activeSelf);
        check.Check.isOn = false;
        check.CheckUI();
        Assert.False(check.obj.activeSelf);
    }

    [Fact]
    public void OnlyTheCurrentLanguagesToggleIsOn()
    {
        CheckToggle[] toggles = { Add<CheckToggle>(), Add<CheckToggle>() };
        for (int i = 0; i < 2; i++)
        {
            toggles[i].toggleSet = Add<Toggle>();
            toggles[i].langSet = i;
        }
        // A separate new instance sets the language, so the toggles can only see it if the value
        // is shared rather than held per instance.
        new SetLang_text().langIntSet = 1;
        PlayerLoop.RunFrame();
        Assert.Equal((false, true), (toggles[0].toggleSet.isOn, toggles[1].toggleSet.isOn));
        new SetLang_text().langIntSet = 0;
        PlayerLoop.RunFrame();
        Assert.Equal((true, false), (toggles[0].toggleSet.isOn, toggles[1].toggleSet.isOn));
    }

    [Fact]
    public void OpeningAPlaceSectionClosesTheOthers()
    {
        listPlace[] sections = new listPlace[3];
        for (int i = 0; i < 3; i++)
        {
            sections[i] = Add<listPlace>();
            sections[i].check = sections[i].gameObject.AddComponent<Toggle>();
            GameObject[] parts = Objects(5);
            (sections[i].openWhite, sections[i].openback, sections[i].listData, sections[i].Listdata1, sections[i].Listdata2) = (parts[0], parts[1], parts[2], parts[3], parts[4]);
        }
        // Each section points its Check1 and Check2 at the other two, so section 2 links to
        // sections 0 and 1.
        for (int i = 0; i < 3; i++)
            (sections[i].Check1, sections[i].Check2) = (sections[(i + 1) % 3].gameObject, sections[(i + 2) % 3].gameObject);
        // Section 2 is opened first, so opening section 0 afterwards must switch section 2 off and
        // show its back object.
        PlayerLoop.RunFrame();
        sections[2].check.isOn = true;
        sections[2].SetList();
        sections[0].check.isOn = true;
        sections[0].SetList();
        Assert.True(sections[0].listData.activeSelf && sections[0].openWhite.activeSelf);
        Assert.False(sections[2].check.isOn || sections[2].listData.activeSelf || sections[2].openWhite.activeSelf);
        Assert.True(sections[2].openback.activeSelf);
    }

    [Fact]
    public void HelpSlidesInAndCloses()
    {
        help h = Add<help>();
        h.anim = Add<Animator>();
        h.helpcanvas = new GameObject("canvas");
        h.helpcanvas.SetActive(false);
        // No frame runs here, so helpShow works only from the fields set just above.
        h.helpShow();
        Assert.Equal((true, "SlideOff"), (h.helpcanvas.activeSelf, h.anim.stateName));
        h.CloseHelp();
        Assert.False(h.helpcanvas.activeSelf);
    }

    [Fact]
    public void GoButtonShowsOnlyOnTheLastHowToPage()
    {
        HowToFinish howTo = Add<HowToFinish>();
        howTo.goBtn = new GameObject("go");
        howTo.scrollSnap = Add<ScrollSnapRect>();
        // Parenting three pages under the scroll component gives it pages 0 to 2, so page 2 is the
        // last one.
        foreach (GameObject page in Objects(3))
            page.transform.SetParent(howTo.scrollSnap.transform);
        PlayerLoop.RunFrame();
        Assert.False(howTo.goBtn.activeSelf);
        howTo.scrollSnap._currentPage = 2;
        PlayerLoop.RunFrame();
        Assert.True(howTo.goBtn.activeSelf);
    }

    [Fact]
    public void FixRotateSetsOrientationRotationSceneAndCamera()
    {
        fixRotate rotate = Add<fixRotate>();
        rotate.orientation = ScreenOrientation.Landscape;
        rotate.sceneToGo = "Menu";
        PlayerLoop.RunFrame();
        Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
        rotate.SetAutoRotate(true);
        // The assertions expect SetAutoRotate(true) to clear all four auto-rotate flags and
        // SetAutoRotate(false) to set them all.
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown || Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
        rotate.SetAutoRotate(false);
        Assert.True(Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown && Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
        rotate.ScreenRotate();
        Assert.Equal("Menu", Application.levelToLoad);
        // With level 2 loaded, each Swap is expected to flip the camera, first to front and then
        // back, and to request level "2" as text.
        Application.loadedLevel = 2;
        foreach (CameraDevice.CameraDirection next in new[] { CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.CameraDirection.CAMERA_BACK })
        {
            // Clearing the request first means each assertion sees only what that Swap asked for.
            Application.levelToLoad = null;
            rotate.Swap();
            Assert.Equal((next, "2"), (CameraDevice.Instance.GetCameraDirection(), Application.levelToLoad));
        }
    }

    [Fact]
    public void FullScreenTapFindsSystemLockAndLogs()
    {
        // The SystemLock exists before the first frame, so the Assert.Same check shows
        // ClickFullscreen finds that same instance during its start-up.
        SystemLock system = new GameObject("SystemLock").AddComponent<SystemLock>();
        ClickFullscreen full = Add<ClickFullscreen>();
        PlayerLoop.RunFrame();
        Assert.Same(system, full.system);
        // Console output is captured so the tap's log line can be compared. The original writer is
        // restored before the assertion so later output goes back to the real console.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        full.gameObject.SendMessage("OnMouseDown");
        Console.SetOut(console);
        Assert.Equal("FullScreen", output.ToString().Trim());
    }
}
