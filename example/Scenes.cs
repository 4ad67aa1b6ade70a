// The host's scenes: the objects of each level, as Unity's scene files would hold them, with plain
// values and blank placeholder materials in place of the art.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Every level starts with the camera, which Camera.main finds as the first object holding one;
    /// levels 1 to 3 are play fields, 0 the main menu, 4 lost, 5 won all, 6 the start of level 2
    /// and any other number the start of level 3.
    /// </summary>
    public static void Build(int level)
    {
        Make("Main Camera", "MainCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        if (level >= 1 && level <= 3)
        {
            Level(level);
            return;
        }
        var screen = Make("Screen");
        if (level == 0)
            screen.AddComponent<MainMenuController>();
        else if (level == 4)
            screen.AddComponent<LostGameController>();
        else if (level == 5)
            screen.AddComponent<WonAllGameController>();
        else if (level == 6)
            screen.AddComponent<StartLevel2>();
        else
            screen.AddComponent<StartLevel3>();
        // Only the menu, lost and won-all screens carry PlayerPrefsX.
        if (level == 0 || level == 4 || level == 5)
            screen.AddComponent<PlayerPrefsX>();
    }

    static void Level(int level)
    {
        // The ball is a prefab with gravity off and mass 10; the shooting controller and the
        // ball's own controller both hold this prefab's Rigidbody.
        var ball = Body(Make("CannonBall", prefab: true), "CannonBall", 10, false);
        var sphere = ball.gameObject.AddComponent<CannonSphereController>();
        sphere.strength = 130;
        sphere.rotationMaterial = new[] { Paint("DeadDuckLeft"), Paint("DeadDuckRight") };
        sphere.bullet = ball;

        // The cannon sits at (0, -4, 5) and its barrel one unit above it, so the barrel's world
        // position is (0, -3, 5) while the cannon is unrotated.
        var cannon = Make("Cannon", "Cannon", new Vector3(0, -4, 5));
        cannon.AddComponent<CannonController>();
        var barrel = Make("CannonBarrel");
        // Setting the parent before localPosition places the barrel relative to the cannon.
        barrel.transform.parent = cannon.transform;
        barrel.transform.localPosition = new Vector3(0, 1, 0);
        barrel.AddComponent<CannonBarrelController>();
        barrel.AddComponent<CannonShootingController>().sphere = ball;

        var ducks = Make("GenerateDuck").AddComponent<GenerateDuck>();
        ducks.generateDelay = 5;
        ducks.nextRightDuckGreen = Duck("DuckRight", true);
        ducks.nextLefttDuckGreen = Duck("DuckLeft", false);

        var specialDucks = Make("GenerateSpecialDuck").AddComponent<GenerateSpecialDuck>();
        // Only levels 2 and 3 set instSpecialDelay.
        specialDucks.instSpecialDelay = level > 1;
        specialDucks.generateSpecialDelay = 5;
        var specialDuck = Body(Make("SpecialDuck", "SpecialDuck", prefab: true), "SpecialDuck", 1, false);
        specialDuck.gameObject.AddComponent<SpecialDuckController>().specialMaterial = Paint("SpecialDuckTurning");
        specialDucks.nextSpecialDuck = specialDuck;

        Make("TimeController").AddComponent<TimeController>().runtimeInSeconds = 30;
        Make("Floor", "Floor", new Vector3(0, -6, 5));
    }

    // A green duck prefab; moveLeft ducks fly to the right.
    static Rigidbody Duck(string tag, bool moveLeft)
    {
        var duck = Body(Make("GreenDuck", tag, prefab: true), tag, 1, false);
        var controller = duck.gameObject.AddComponent<DuckController>();
        controller.moveLeft = moveLeft;
        // Both fields get the same Material, named by the tag with "Turning" added, as
        // DuckRightTurning.
        controller.leftMaterial = controller.rigthMaterial = Paint(tag + "Turning");
        return duck;
    }

    static Rigidbody Body(GameObject gameObject, string material, float mass, bool useGravity)
    {
        gameObject.AddComponent<Renderer>().material = Paint(material);
        var body = gameObject.AddComponent<Rigidbody>();
        body.mass = mass;
        body.useGravity = useGravity;
        return body;
    }

    static Material Paint(string name) => new Material { name = name };

    // A prefab is a template: it is not in the scene.
    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, bool prefab = false)
    {
        // Prefabs stay out of Engine.objects, so frames never run their behaviours and Screen
        // never prints them; only their copies from Instantiate enter the scene.
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = position;
        if (!prefab)
            Engine.objects.Add(gameObject);
        return gameObject;
    }
}
