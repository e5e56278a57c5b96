// The start: the prefabs the data and the scenes name (cars, garage platforms, the 3D sound source).
using UnityEngine;

public static partial class GameHost
{
    /// <summary>
    /// Names of the manikin's body parts, as ManikinSetting.json lists them.
    /// </summary>
    public static readonly string[] BodyParts =
    {
        "Pelvis", "Spine", "Head", "LeftArm", "LeftForearm", "RightArm", "RightForearm",
        "LeftThigh", "LeftCalf", "RightThigh", "RightCalf"
    };

    // The joint each part hangs from (index into BodyParts; -1 for the root).
    static readonly int[] BodyPartParents = { -1, 0, 1, 1, 3, 1, 5, 0, 7, 0, 9 };

    enum Power
    {
        Nitro,
        Rocket,
        Fly
    }

    static GameObject sound3DPrefab;

    static void RegisterPrefabs()
    {
        // Built inactive like every prefab root here; the AudioSource is its only component.
        var sound = Prefab("Sound3D");
        sound.AddComponent<AudioSource>();
        Resources.RegisterPrefab("Sound3D", sound);
        // The same registered object is also kept in a static field, so code here can reach it
        // without looking it up by name.
        sound3DPrefab = sound;

        // Car 0: old logic with nitro; 1: old logic with rockets; 2: new (RCC) logic that flies;
        // 3: old logic with nitro (never sold).
        RegisterCar(0, false, Power.Nitro);
        RegisterCar(1, false, Power.Rocket);
        RegisterCar(2, true, Power.Fly);
        RegisterCar(3, false, Power.Nitro);
    }

    /// <summary>
    /// A prefab root is built inactive; registering makes it an asset whose clones come out active.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds the car root with body physics, CarController and EngineSound, then either the RCC
    /// set or OldCarLogic with four named wheels, then one power component, the camera rig and the
    /// manikin. It registers it as "Car{id}Game" and then registers a separate "Car{id}Platform"
    /// for the garage, e.g. id 2 gives "Car2Game" and "Car2Platform".
    /// </summary>
    static void RegisterCar(int id, bool newLogic, Power power)
    {
        var car = Prefab("Car" + id + "Game");
        car.tag = MagicNumbers.TagCar;
        car.layer = LayerMask.NameToLayer("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>(); // the body, tagged Car like the root
        var controller = car.AddComponent<CarController>();
        // One EngineSound per car: the power component and the CarController are both handed this
        // same instance.
        var engine = car.AddComponent<EngineSound>();

        if (newLogic)
        {
            car.AddComponent<RCC_CarControllerV3>();
            // The RCC branch gets four bare colliders, WheelCollider0 to WheelCollider3, with no
            // Wheel component or mesh.
            for (int i = 0; i < 4; i++)
            {
                Make("WheelCollider" + i, car.transform).AddComponent<WheelCollider>();
            }
            car.AddComponent<NewCarLogic>();
        }
        else
        {
            var logic = car.AddComponent<OldCarLogic>();
            // Each string serves both as the child's name and as the OldCarLogic field name passed
            // to Set, so it must match that field as spelled.
            string[] names = { "forwardLeftWheel", "forwardRighttWheel", "backLeftWheel", "backRighttWheel" };
            foreach (string name in names)
            {
                var wheelGo = Make(name, car.transform);
                wheelGo.AddComponent<WheelCollider>();
                var wheel = wheelGo.AddComponent<Wheel>();
                // The mesh object hangs from the car root, not from its wheel object.
                wheel.wheelObject = Make("Mesh", car.transform);
                Set(logic, name, wheel);
            }
            // The driven wheels are the back pair; the steered pair is given as
            // TypePrivod.Forward.
            Set(logic, "typePrivod", OldCarLogic.TypePrivod.Back);
            Set(logic, "typeRotateWheels", OldCarLogic.TypePrivod.Forward);
        }

        // Fly is reached through the final else, so any value other than Nitro or Rocket gets
        // FlySuperPowerLogic.
        if (power == Power.Nitro)
        {
            var nitro = car.AddComponent<NitroSuperPowerLogic>();
            Set(nitro, "EngineSound", engine);
            Set(nitro, "arrayNitroObject", NitroObjects(car.transform, "Nitro", false));
        }
        else if (power == Power.Rocket)
        {
            var rocket = car.AddComponent<RocketSuperPowerLogic>();
            Set(rocket, "EngineSound", engine);
            // Only the rocket car passes breakable, so its flames each get a Rigidbody and a
            // PartCarBase.
            Set(rocket, "arrayNitroRockets", NitroObjects(car.transform, "Rocket", true));
        }
        else
        {
            var fly = car.AddComponent<FlySuperPowerLogic>();
            Set(fly, "EngineSound", engine);
            Set(fly, "arrayNitroObject", NitroObjects(car.transform, "Nitro", false));
            // Two transforms for each of the four wheel groups, e.g. WheelPositive0 and
            // WheelPositive1.
            Set(fly, "WheelsPositiveAngle", Transforms(car.transform, "WheelPositive", 2));
            Set(fly, "WheelsNegativeAngle", Transforms(car.transform, "WheelNegative", 2));
            Set(fly, "HiddenWheelsPositiveAngle", Transforms(car.transform, "HiddenWheelPositive", 2));
            Set(fly, "HiddenWheelsNegativeAngle", Transforms(car.transform, "HiddenWheelNegative", 2));
        }

        Set(controller, "EngineSound", engine);
        var pivot = Make("PivotForCamera", car.transform).transform;
        Set(controller, "PivotForCamera", pivot);
        var cameras = Transforms(car.transform, "CameraPosition", 3);
        for (int i = 0; i < cameras.Length; i++)
        {
            // Each view sits higher and further back: i = 0 gives (0, 2, -6), i = 1 gives (0, 3,
            // -8), i = 2 gives (0, 4, -10).
            cameras[i].localPosition = new Vector3(0, 2 + i, -6 - 2 * i);
        }
        Set(controller, "CamerasPositions", cameras);
        Set(controller, "glassSound", Sound("glassSound"));
        Set(controller, "HitCarSounds", new[] { Sound("HitCarSounds") });

        // The manikin is built before registration, so it is part of the car prefab.
        BuildManikin(car.transform);

        // The names CarsList.json gives (CarsList itself is not read here: it must load only once
        // the prefabs it names are registered).
        Resources.RegisterPrefab("Car" + id + "Game", car);

        // The platform prefab carries no car body, only a SkinCarController with skins 0 and 1,
        // each with its own new Material.
        var platform = Prefab("Car" + id + "Platform");
        var skins = platform.AddComponent<SkinCarController>();
        Set(skins, "idCar", id);
        Set(skins, "items", new[]
        {
            new SkinCarController.SkinCarElement { id = 0, material = new Material() },
            new SkinCarController.SkinCarElement { id = 1, material = new Material() }
        });
        Resources.RegisterPrefab("Car" + id + "Platform", platform);
    }

    /// <summary>
    /// The manikin riding in the car: a simple (seated) model and the ragdoll, whose body carries a
    /// Rigidbody and the jet pack, with one hit detector per body part.
    /// </summary>
    static void BuildManikin(Transform car)
    {
        // The hierarchy is car, then Manikin, then SimpleManikin and Ragdoll side by side.
        var manikinGo = Make("Manikin", car);
        var manikin = manikinGo.AddComponent<ManikinScript>();
        manikin.SimpleManicken = Make("SimpleManikin", manikinGo.transform);
        Set(manikin, "ScreamSound", Sound("ScreamSound"));
        Set(manikin, "HitManikinSounds", new[] { Sound("HitManikinSounds") });
        Set(manikin, "PartBodyCameOffSound", Sound("PartBodyCameOffSound"));

        var ragdollGo = Make("Ragdoll", manikinGo.transform);
        var ragdoll = ragdollGo.AddComponent<RagdollManikin>();
        // This one Rigidbody is shared: it becomes RagdollManikin.Body and the jet pack's
        // bodyWithJetBackPack.
        var body = ragdollGo.AddComponent<Rigidbody>();
        ragdoll.Body = body;
        var jet = ragdollGo.AddComponent<JetBackpackLogic>();
        Set(jet, "bodyWithJetBackPack", body);
        Set(jet, "arrayNitroObject", NitroObjects(ragdollGo.transform, "JetNitro", false));
        Set(jet, "JetBackPackNitroSound", Make("JetSound", ragdollGo.transform).AddComponent<EngineSound>());
        manikin.ragdollManicken = ragdoll;

        // Parts are built in BodyParts order, and every parent index is smaller than its child's
        // (LeftForearm, 4, hangs from LeftArm, 3). Each parent therefore exists before its
        // children are built.
        var parts = new GameObject[BodyParts.Length];
        var wires = new WiresScript.WiresObject[BodyParts.Length];
        for (int i = 0; i < BodyParts.Length; i++)
        {
            // Pelvis, the root, sits directly under Ragdoll; every other part nests under its
            // parent part's transform.
            Transform parent = BodyPartParents[i] < 0 ? ragdollGo.transform : parts[BodyPartParents[i]].transform;
            var part = Make(BodyParts[i], parent);
            part.tag = MagicNumbers.TagManikin;
            var rb = part.AddComponent<Rigidbody>();
            part.AddComponent<RigidBodyCenterOfMass>();
            if (BodyPartParents[i] >= 0)
            {
                // The joint links to the parent part's Rigidbody; Pelvis gets no joint.
                part.AddComponent<CharacterJoint>().connectedBody = parts[BodyPartParents[i]].GetComponent<Rigidbody>();
            }
            var detector = part.AddComponent<ManikinHitDetecter>();
            detector.bodyPart = BodyParts[i];
            parts[i] = part;

            // Each wire starts inactive under its part, and its WiresObject carries the body
            // part's name.
            var wire = Make("Wire" + BodyParts[i], part.transform);
            wire.SetActive(false);
            wires[i] = new WiresScript.WiresObject { name = BodyParts[i], wire = wire };
        }
        var wiresScript = ragdollGo.AddComponent<WiresScript>();
        Set(wiresScript, "Wires", wires);
        Set(ragdoll, "wires", new[] { wiresScript });
    }

    /// <summary>
    /// Always makes two flames, each under its own mount, e.g. "Nitro" gives NitroMount0/Nitro0 and
    /// NitroMount1/Nitro1. The NitroObject sits on the flame, not the mount.
    /// </summary>
    static NitroObject[] NitroObjects(Transform parent, string name, bool breakable)
    {
        var result = new NitroObject[2];
        for (int i = 0; i < result.Length; i++)
        {
            // Each flame sits under its own mount, which the fly car turns with the steering.
            var mount = Make(name + "Mount" + i, parent);
            var go = Make(name + i, mount.transform);
            result[i] = go.AddComponent<NitroObject>();
            if (breakable)
            {
                go.AddComponent<Rigidbody>();
                go.AddComponent<PartCarBase>();
            }
        }
        return result;
    }

    /// <summary>
    /// Makes count empty children named name plus index, e.g. CameraPosition0 to CameraPosition2.
    /// </summary>
    static Transform[] Transforms(Transform parent, string name, int count)
    {
        var result = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = Make(name + i, parent).transform;
        }
        return result;
    }
}
