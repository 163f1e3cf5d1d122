// Does the engine's part: builds the scene, hands typed lines to the scripts and runs frames.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;

public static class Game
{
    public static GameObject Player, Limb, Enemy, Guard, Item;
    /// <summary>
    /// Every object present when Build ends. Run reports anything else in the scene as spawned,
    /// which covers the copies the scripts make at run time.
    /// </summary>
    static GameObject[] built;

    static void Main()
    {
        Build();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    static GameObject Place(string name, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    /// <summary>
    /// A template taken straight back out of the scene, so no frame or physics step touches it
    /// until a script instantiates a copy.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var g = Place(name);
        Engine.Scene.Remove(g);
        return g;
    }

    // A rigid body turned by its joint.
    static GameObject Body(string name, float x, float drag)
    {
        var g = Place(name, x);
        g.AddComponent<Rigidbody>().drag = drag;
        g.AddComponent<ConfigurableJoint>();
        return g;
    }

    /// <summary>
    /// The Animator added here is the one Is reads later, and Targets holds the transforms passed
    /// in, in the order given.
    /// </summary>
    static NPCmove Npc(string name, float x, float speed, params Transform[] targets)
    {
        var g = Body(name, x, 10);
        var npc = g.AddComponent<NPCmove>();
        (npc.speed, npc.Targets, npc.HipsJoint, npc.animator) = (speed, targets, g.GetComponent<ConfigurableJoint>(), g.AddComponent<Animator>());
        return npc;
    }

    public static void Build()
    {
        Engine.Scene.Clear();
        Place("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 20);
        Player = Body("Player", 0, 2);
        Player.tag = "Player";
        Player.AddComponent<Collider>();
        var pm = Player.AddComponent<PlayerMovement>();
        (pm.sensitivity, pm.speed, pm.strafeSpeed, pm.jumpForce, pm.isGrounded, pm.Hips) = (1, 20, 20, 500, true, Player.GetComponent<ConfigurableJoint>());
        Player.AddComponent<LimbCollision>().playerMovement = pm;
        Limb = Place("Limb", 0, -1);
        Limb.AddComponent<ConfigurableJoint>();
        Limb.AddComponent<CopyMotion>().targetLimb = Player.transform;
        var enemy = Npc("Enemy", 10, 50, Player.transform);
        (Enemy, enemy.FightRadius, enemy.AttackSpeed, enemy.isRecharge, enemy.hand) = (enemy.gameObject, 2, 0.25f, true, Place("Hand", 10).AddComponent<Rigidbody>());
        var guard = Npc("Guard", -10, 20, Place("Waypoint", -10, -5).transform, Place("Waypoint", -10, -10).transform);
        (Guard, guard.isPatrul) = (guard.gameObject, true);
        Item = Place("Item", 0, 3);
        (Item.AddComponent<Collider>().isTrigger, Item.AddComponent<Interaction>().ID) = (true, 1);
        Item.GetComponent<Interaction>().Normis = Prefab("Normis");
        var creator = Place("Buildings").AddComponent<BuildingsCreator>();
        // The buildings field is not public, so reflection fills it. If no such instance field
        // exists, GetField gives null and SetValue throws.
        typeof(BuildingsCreator).GetField("buildings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(creator, new[] { Prefab("House"), Prefab("Tower") });
        var rock = Place("Rock", 10, 10);
        (rock.layer, rock.AddComponent<Collider>().radius) = (8, 2);
        // MoveLayerMask is 1 << 8 = 256, which selects only layer 8, the rock's layer. The unit
        // prefab sits on layer 7, outside that mask.
        var units = Place("Units").AddComponent<InstUnits>();
        (units.Unit, units.Light, units.MoveLayerMask, units.Height) = (Prefab("Unit"), Prefab("Light"), 1 << rock.layer, 1);
        units.Unit.layer = 7;
        units.Unit.AddComponent<Collider>();
        built = Engine.Scene.ToArray();
        // Frame counts stay even between calls. So the first of these frames sends Start to each
        // new behaviour, and the second runs one physics step.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// A flag that was never set reads false.
    /// </summary>
    public static bool Is(GameObject npc, string flag) => npc.GetComponent<Animator>().GetBool(flag);
    /// <summary>
    /// Gives the heading about the Y axis in degrees, from the forward vector's X and Z, rounded to
    /// a tenth: forward (0, 0, 1) gives 0 and (1, 0, 0) gives 90.
    /// </summary>
    public static float Yaw(GameObject g) => MathF.Round(MathF.Atan2(g.transform.forward.x, g.transform.forward.z) * 180 / MathF.PI, 1);

    public static string Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var pm = Player.GetComponent<PlayerMovement>();
        // Set only when there are exactly three words whose last two parse as floats. "move 0 1"
        // gives (0, 1), while "move a b" gives null and falls through to the help text.
        var xy = a.Length == 3 && float.TryParse(a[1], out var x) && float.TryParse(a[2], out var y) ? new Vector2(x, y) : (Vector2?)null;
        // Commands without numbers, such as jump, pass a context that holds null.
        var context = new InputAction.CallbackContext(xy);
        int frames = 1;
        switch (a)
        {
            case ["move", _, _] when xy != null: pm.InpMove(context); break;
            case ["look", _, _] when xy != null: pm.InpLook(context); break;
            case ["jump"]: pm.Jump(context); break;
            case ["mouse", _, _] when xy is Vector2 p: Input.mousePosition = new Vector3(p.x, p.y); break;
            // The digit's character code minus '0' gives button 0 or 1, and the stub clears it
            // after one frame.
            case ["click", "0" or "1"]: Input.buttonDown = a[1][0] - '0'; break;
            case ["key", "E"]: Input.keyDown = KeyCode.E; break;
            // On success TryParse sets frames directly. "wait 0" runs no frames and only reports
            // the state.
            case ["wait", var n] when int.TryParse(n, out frames): break;
            default: return "commands: move X Y, look X Y, jump, mouse X Y, click 0|1, key E, wait N";
        }
        // Two frames per unit, so each unit holds exactly one physics step of the stub engine.
        for (int i = 0; i < 2 * frames; i++)
            Engine.Frame();
        var s = $"player {Player.transform.position} facing {Yaw(Player)} isGrounded {pm.isGrounded} IDs [{string.Join(",", pm.IDs)}]; limb facing {Yaw(Limb)}";
        foreach (var g in new[] { Enemy, Guard })
            s += $"\n{g.name} {g.transform.position} isRun {Is(g, "isRun")} isAttack {Is(g, "isAttack")}";
        foreach (var g in Engine.Scene.Except(built))
            s += $"\nspawned {g.name} at {g.transform.position}{(g.activeSelf ? "" : " (hidden)")}";
        return s;
    }
}
