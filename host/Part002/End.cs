// Part 002's ending scene (scene_end): a row for each stage (its points and best time) and the
// total, the ending chosen by the total points, the egg button and the button back to the stage
// select.
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    static void End()
    {
        var root = Obj("EndScene");
        var end = root.Add<EndSceneController>();
        end.loadingViewPre = LoadingView();
        end.nimaoSetObj = Obj("nimaoSet", root.transform);
        end.nimaoObj = Obj("nimao", end.nimaoSetObj.transform);
        Obj("body", end.nimaoObj.transform).Add<MeshRenderer>();
        end.colorItems = Blanks("nimaoColor", 2);
        end.acomIconTexture = Blanks("acomIcon", 3);
        end.endAcomIcons = Obj("endAcomIcons", root.transform).transform;
        end.endLands = Obj("endLands", root.transform).transform;
        end.endTimes = Obj("endTimes", root.transform).transform;
        var digits = Blanks("number", 10);
        // Sixteen rows: i 0..14 are the stage rows and i 15 is the total row, which gets no icon.
        // Rows step down 0.055 from y 0.95, so the total row sits at 0.125.
        for (int i = 0; i <= 15; i++)
        {
            float y = 0.95f - 0.055f * i;
            if (i < 15) Picture("endAcomIcon" + i, end.endAcomIcons, 0.3f, y, 30, 30).gameObject.SetActive(false);
            Picture("endLand" + i, end.endLands, 0.2f, y, 60, 30).gameObject.SetActive(false);
            var time = Obj("endTime" + i, end.endTimes);
            var count = time.Add<CountTimeController>();
            count.numberTexture = digits;
            // Stage times take four digits and the total takes five. Digit d sits 0.02 further
            // left than digit d-1: for the total, d 0 is at x 0.5 and d 4 at x 0.42.
            int n = i < 15 ? 4 : 5;
            count.numberObj = new GUITexture[n];
            for (int d = 0; d < n; d++) count.numberObj[d] = Picture("endTime" + i + "_" + d, time.transform, 0.5f - 0.02f * d, y, 16, 24);
            time.SetActive(false);
        }
        end.endAcorns = new GameObject[3];
        for (int k = 0; k < 3; k++)
        {
            string name = "endAcorn" + k;
            // The name is copied into a string per pass because the lambda captures it. Capturing
            // the shared loop variable k instead would build every acorn from its final value.
            end.endAcorns[k] = Prefab(null, () => { var a = Obj(name); a.Clip(name + "Play", 2f); return a; });
        }
        end.endFrameObj = Picture("endFrame", root.transform, 0.5f, 0.5f, 960, 640).gameObject;
        end.endMenuButtonObj = Button("EndMenuButton", root.transform, 0.85f, 0.1f, end).gameObject;
        // The entry clip is attached but not auto-played, so the button's slide-in waits for an
        // explicit play call.
        end.endMenuButtonObj.Clip("endMenuButtonIn", 0.5f).playAutomatically = false;
        end.eggButton = Button("eggButton", root.transform, 0.7f, 0.1f, end).gameObject;
        end.eggButton.Clip("eggButtonIn", 0.5f).playAutomatically = false;
        end.eggButtonBlueTexture = Blank("eggButtonBlue");
        end.eggButtonBeeTexture = Blank("eggButtonBee");
    }
}
