// Part 002's stage scene: the retry point and the moving parts. The sets that keep a checkpoint
// state sit under "switchSet" (SwitchSavePointController): the switch set, the colour doors, the
// floor button set, the cloud set and the goal box; the elevator sits under "elevatorSet".
extern alias P2;
using UnityEngine;
using static Scene;

public static partial class Scenes002
{
    static elevatorDirectController Waypoint(Transform parent, Vector3 at, params P2::ElevatorDirect[] route)
    {
        var w = Obj("waypoint", parent, at).Add<elevatorDirectController>();
        w.elevatorDirectDatas = System.Array.ConvertAll(route, d => new ElevatorDirectData { directType = d });
        return w;
    }

    static void StageSwitches(Transform objs, Transform switchSave, GameController gc)
    {
        // The retry point, first tile of the left lane.
        var retry = Obj("retryPoint", objs, At(0, -0.4f, 1));
        StageBox(retry);
        retry.Add<AudioSource>();
        retry.Add<RetryPointController>(r =>
        {
            r.activeObj = Obj("retryActive", retry.transform);
            r.activeObj.Clip("retryActiveIn", 0.5f).playAutomatically = false;
            r.inactiveObj = Obj("retryInactive", retry.transform);
            r.lightPre = Prefab(null, () => { var l = Obj("retryLight"); l.Clip("retryLightIn", 0.5f); return l; });
        });

        // The switch (+x of the retry point) moves its platform, with a stone on it, one tile +x,
        // beside a floor tile -z of its far end.
        var set = Obj("switchSet1", switchSave);
        set.Add<SwitchSetController>();
        var switches = Obj("switches", set.transform);
        var sw = Obj("switch", switches.transform, At(1, 0.4f, 1));
        StageBox(sw);
        sw.Clip("off", 0.2f);
        sw.Clip("on", 0.2f);
        sw.Add<switchController>(s => s.isHitable = true);
        var route = Obj("elevator", set.transform);
        var platform = Obj("platform", route.transform, At(1, -0.4f, 2));
        StageBox(platform);
        platform.Add<obstructBoxController>(b => b.isStoneHitable = true);
        Waypoint(route.transform, At(1, -0.4f, 2), P2::ElevatorDirect.forword, P2::ElevatorDirect.spot);
        Waypoint(route.transform, At(2, -0.4f, 2), P2::ElevatorDirect.spot, P2::ElevatorDirect.back);
        StageFloor(objs, 2, 1); // to step off the platform at its far end

        // Colour doors: the blue button (+x) and the red one (-x) at corridor tile -3; the boxes
        // at tile -4 go up (+x side) and down (-x side) together.
        var doors = Obj("buttonDoorSet", switchSave);
        doors.Add<ButtonDoorSetController>();
        GameObject DoorButton(string name, Transform parent, Vector3 at)
        {
            var b = Obj(name, parent, at);
            StageBox(b);
            b.Add<DoorButtonController>(d => d.isHitable = true);
            return b;
        }
        foreach (var name in new[] { "blueButtonOff", "blueButtonOn", "redButtonOff", "redButtonOn" })
            Prefab("prefab/switchAndElevator/buttonDoor/" + name, () => DoorButton(name, null, Vector3.zero));
        DoorButton("blueButtonOn", Obj("blueButtonSet", doors.transform).transform, At(1, 0.4f, -3));
        DoorButton("redButtonOff", Obj("redButtonSet", doors.transform).transform, At(-1, 0.4f, -3));
        var boxList = Obj("moveBoxList", doors.transform);
        GameObject MoveBox(string name, Vector3 at, int direct)
        {
            var m = Obj(name, boxList.transform, at);
            StageBox(m);
            m.Clip("cantMove", 0.3f).playAutomatically = false;
            m.Add<AudioSource>();
            m.Add<moveBoxController>(c => { c.direct = direct; c.isHitable = true; c.isStoneHitable = true; });
            var face = Obj("face", m.transform);
            face.Add<MeshRenderer>();
            face.Add<moveBoxChangeFace>(f =>
            {
                f.leftFaceTexture = Blank("leftFace");
                f.leftFaceNoTexture = Blank("leftFaceNo");
                f.rightFaceTexture = Blank("rightFace");
                f.rightFaceNoTexture = Blank("rightFaceNo");
            });
            return m;
        }
        MoveBox("moveBoxUp", At(1, -0.4f, -4), 1);
        MoveBox("moveBoxDown", At(-1, 0.4f, -4), -1);
        StageFloor(objs, 0, -4);

        // The floor button at corridor tile -5 moves its stone (+x side) one tile +x while pressed.
        var push = Obj("pushSwitchSet", switchSave);
        push.Add<PushSwitchSetController>();
        var button = Obj("pushButton", push.transform, At(0, 0.4f, -5));
        StageBox(button, Grid, -0.8f);
        button.Clip("up", 0.2f);
        button.Clip("down", 0.2f);
        button.Add<AudioSource>();
        button.Add<PushButtonController>(p => p.pushLightPre = Prefab(null, () => Obj("pushLight")));
        var stoneRoute = Obj("moveStone", push.transform);
        var boxStone = Obj("boxStone", stoneRoute.transform, At(1, 0.4f, -5));
        StageBox(boxStone);
        boxStone.Add<MeshRenderer>();
        boxStone.Add<MoveStoneController>(m => { m.isHitable = true; m.isStoneHitable = true; m.allStopPre = StageMarker("allStop"); m.textures = Blanks("boxStone", 3); });
        Waypoint(stoneRoute.transform, At(1, 0.4f, -5), P2::ElevatorDirect.forword, P2::ElevatorDirect.spot);
        Waypoint(stoneRoute.transform, At(2, 0.4f, -5), P2::ElevatorDirect.spot, P2::ElevatorDirect.back);

        // The touch point at corridor tile -6 makes a cloud on its -x side.
        var clouds = Obj("flyCloudSet", switchSave);
        clouds.Add<FlyCloudSetController>(c => c.flyCloudPre = new[] { Prefab(null, () =>
        {
            var f = Obj("flyCloudWhite");
            StageBox(f);
            f.Clip("appear", 0.5f);
            f.Clip("onPush", 0.5f);
            f.Add<FlyCloudController>();
            return f;
        }) });
        var touch = Obj("touchPoint", clouds.transform, At(0, -0.4f, -6));
        StageBox(touch);
        touch.Add<TouchPointController>();
        var points = Obj("createPointSet", clouds.transform);
        Obj("cloudPoint", points.transform, At(-1, -0.4f, -6)).Add<FlyCloudColorController>(p => p.cloudColor = P2::CloudColor.cloudWhite);

        // The flying elevator at corridor tile -8 carries the hero two tiles on (-z), over a
        // water spray.
        var elevators = Obj("elevatorSet", objs);
        gc.elevatorSaveCon = elevators.Add<ElevatorSavePointController>();
        var flyRoute = Obj("flyBoardRoute", elevators.transform);
        var flyBoard = Obj("flyBoard", flyRoute.transform, At(0, -0.4f, -8));
        StageBox(flyBoard);
        flyBoard.Clip("fly", 0.5f).playAutomatically = false;
        flyBoard.Add<AudioSource>();
        flyBoard.Add<takeFlyElevatorController>(e =>
        {
            ParticleEmitter Jet(string name) => Obj(name, flyBoard.transform).Add<ParticleEmitter>();
            e.leftParticle = Jet("leftJet");
            e.rightParticle = Jet("rightJet");
            e.forwardParticle = Jet("forwardJet");
            e.backParticle = Jet("backJet");
        });
        Waypoint(flyRoute.transform, At(0, -0.4f, -8), P2::ElevatorDirect.right, P2::ElevatorDirect.spot);
        Waypoint(flyRoute.transform, At(0, -0.4f, -10), P2::ElevatorDirect.spot, P2::ElevatorDirect.left);
        var spray = Obj("waterSpray", objs, At(0, -0.8f, -9));
        StageBox(spray);
        spray.Add<WaterSprayController>(w => w.particle = Obj("spray", spray.transform).Add<ParticleEmitter>());
    }
}
