// The scenes the host makes, since scenes are not written: each scene's objects, then one filler that gives
// every script's public fields the scene's object of that name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Scenes
{
    // An object is "name+Component+...#tag*count": the name is a script's (then the object holds it) or any
    // other; a name already made in the scene gets the components added. Space-separated.
    const string Car = "carcube+Rigidbody+CarController+CarUserControl+AndroidCarController+carFlyRotate+CameraFly"
        + "+CarFly+boostPower+LoadCar#carcube timmerGame StarsManager GetLastADS get_last#get_last yourScore+Text"
        + " pseudoAdvers+Text AdversScore+Text CameraDescente SpeedEffectRotate carcubefly#carcubefly star_end#star_end road ";
    /// <summary>
    /// Ends with a space so that appending text starts a new entry; "ghostCar" appears twice, so
    /// the second entry adds its ghost script to the same object.
    /// </summary>
    const string Circuit = "finish+FinishLvl circuscollider#Map_Triggering boostcube cannonboost BoostUnlimited teleporteur"
        + " downroad ghostCar+boostPowerGhost+fixedBoostghost#ghostCar ";

    /// <summary>
    /// Keys are the scene names passed to Build; the car scenes append to Car, whose trailing space
    /// separates the entries, and "carcube+TutoStarter" adds a script to the carcube that Car
    /// already made.
    /// </summary>
    static readonly Dictionary<string, string> Table = new()
    {
        ["main"] = "GoogleID#UserDatas GooglePlayCo getData LoadManager GameplayManager choose_planet choose_circuit"
            + " creatAcountInput create_account#create_account ShopPurchase GetProfilPic getDataItemListe BundleManager"
            + " mainrotate mainrotation#mainrotation",
        ["garage"] = "garageScript+Animator supportgarage#supportgarage carcubefly#carcubefly unlock_car#unlock_car"
            + " ChangeBoost SelectBoost CaiseOpenning HaveCrate appliChoose ChooseGarageCanvas ExitScript",
        ["LoadParty"] = "LoadParty#loading_rotate loading_canvas#loading_canvas load_camera#load_camera",
        ["player_instance"] = Car + "GhostGetData DestroyLoaderObject",
        ["Tuto"] = Car + "carcube+TutoStarter tutoManager finish+Finish_Tuto befor_jump since_jump_flip move_x move_z"
            + " increasepanneau#Increase_panneau",
        ["training"] = Car + "carcube+trainingMode+Collect_star Star_training*5 teleporteur",
        ["Big_city"] = "EnvRandomRotation", ["Space"] = "EnvRandomRotation", ["Ice"] = "EnvRandomRotation",
        ["fantasy2"] = "EnvRandomRotation", ["podium"] = "",
        // A level that tries itself: circuit 1 holding TryLvl.
        ["try_level"] = Circuit + "ghostCar+GhostCar TryLvl",
    };

    // Fields that point at another object than their own name.
    static readonly Dictionary<string, string> Alias = Pairs("car:carcube CarMain:carcube canvas_planet:canvas_space"
        + " Shop_panneau:AffShop panneauLvL:CanvasLvl afficher_choixgample:panneauGameplay MOVEXcollider:move_x"
        + " DisplayPseudo:InputPseudo ChangeBoost.rarete:boost_rarete ChangeBoost.isSelected:boost_isSelected"
        + " SelectBoost.isSelected:boost_isSelected ChangeBoost.rare:boost_rare ChangeBoost.legendaire:boost_legendaire"
        + " ChangeBoost.epique:boost_epique tutoManager.Tuto:tuto_panel LoadCar.player_car:skincar1");

    // Arrays as the scripts index them: size, and the elements' tag (% is the element's number).
    static readonly Dictionary<string, string> Arrays = Pairs("AllLvl:31 difficulty:4 rarete:4 skincar:14:skincar%"
        + " card_car:14 card_boost:24 BoostEffect:24:BoostEffect life_stars:3 choosecoffre:2");

    // Made hidden: the panels and messages the scripts show.
    static readonly HashSet<string> Hidden = new(("fail congrat panneauGameplay no_connection CanvasLvl succes_message"
        + " Premium rare legendaire epique boost_rare boost_legendaire boost_epique card_car card_boost aff_fleche_gauche"
        + " aff_fleche_droite congratulation valider validation tuto_panel dontmove_txt flip_txt barrel_txt rotate_txt"
        + " initalise_txt phone_flip phone_barrel boostcubeghost trick_back_txt Reward_UI").Split(' '), StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Every Component type in the game scripts' assembly and in the engine's, keyed by short name;
    /// when a name occurs more than once the first type found is kept, and GoogleID's assembly is
    /// read first. Keys compare with exact case.
    /// </summary>
    static readonly Dictionary<string, Type> Types = new[] { typeof(GoogleID), typeof(GameObject) }
        .SelectMany(a => a.Assembly.GetTypes()).Where(t => t.IsSubclassOf(typeof(Component)))
        .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

    static Scenes()
    {
        for (int n = 1; n <= 31; n++)
            Table["circuit" + n] = Circuit + "ghostCar+GhostCar" + (n % 4 == 1 ? "" : (n - 1) % 4 + 1);
    }

    /// <summary>
    /// Splits at the first colon only, so "skincar:14:skincar%" gives key "skincar" and value
    /// "14:skincar%"; a repeated key throws while the class is set up.
    /// </summary>
    static Dictionary<string, string> Pairs(string s) =>
        s.Split(' ').ToDictionary(p => p[..p.IndexOf(':')], p => p[(p.IndexOf(':') + 1)..], StringComparer.OrdinalIgnoreCase);

    public static Type Type(string name) =>
        Types.TryGetValue(name, out var t) ? t : throw new ArgumentException("no script " + name);

    public static void Build(string scene)
    {
        // A scene missing from Table builds nothing and raises no error.
        if (!Table.TryGetValue(scene, out var spec)) return;
        var made = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        // Without fresh, a name already made in this scene returns that same object; fresh always
        // makes a new one and overwrites the entry, so later lookups find the newest.
        GameObject Make(string name, bool fresh = false)
        {
            if (!fresh && made.TryGetValue(name, out var g)) return g;
            made[name] = g = new GameObject(name);
            return g;
        }
        EngineHost.BuildScene(() =>
        {
            foreach (var entry in spec.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // "*count" is split off first, then "#tag", then the "+" parts, e.g.
                // "Star_training*5" makes five separate objects, of which made keeps the fifth.
                var e = entry.Split('*');
                var t = e[0].Split('#');
                var parts = t[0].Split('+');
                for (int k = 0; k < (e.Length > 1 ? int.Parse(e[1]) : 1); k++)
                {
                    var g = Make(parts[0], e.Length > 1);
                    if (t.Length > 1) g.tag = t[1];
                    // The name itself is among the parts, so "yourScore+Text" gets both the
                    // yourScore script and Text, while a plain name such as "road" gets none.
                    foreach (var c in parts.Where(Types.ContainsKey)) g.AddComponent(Types[c]);
                }
            }
            // ToList takes a snapshot because Blank adds to made during the loop; objects created
            // here are not filled themselves, and only game scripts get filled, not engine
            // components.
            foreach (var c in made.Values.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>())
                         .Where(c => c.GetType().Assembly == typeof(GoogleID).Assembly))
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // A "Class.field" alias wins over a field-only alias, so ChangeBoost.rare
                    // points to boost_rare while a rare field in another class keeps its own name.
                    var name = Alias.GetValueOrDefault(c.GetType().Name + "." + f.Name) ?? Alias.GetValueOrDefault(f.Name) ?? f.Name;
                    var hide = Hidden.Contains(name);
                    // The object of that name in this scene, else a live one, else a new blank one.
                    GameObject Blank(string n)
                    {
                        // An object that is found keeps its active state; only an object made here
                        // that is named in Hidden starts inactive.
                        var g = made.GetValueOrDefault(n) ?? EngineHost.Objects.LastOrDefault(o => o.name.Equals(n, StringComparison.OrdinalIgnoreCase));
                        if (g != null) return g;
                        g = Make(n);
                        if (hide) g.SetActive(false);
                        return g;
                    }
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, Blank(name));
                    else if (f.FieldType == typeof(GameObject[]))
                    {
                        // The size is looked up by field name, not by alias, and an unknown array
                        // is empty; with a null entry Range is empty, so the lambda never reads
                        // it. "skincar" gives skincar1..skincar14 tagged skincar1..skincar14,
                        // while BoostEffect's tag has no %, so all 24 share one tag.
                        var a = Arrays.GetValueOrDefault(f.Name)?.Split(':');
                        f.SetValue(c, Enumerable.Range(1, a == null ? 0 : int.Parse(a[0])).Select(i =>
                        {
                            var g = Blank(name + i);
                            if (a.Length > 1) g.tag = a[1].Replace("%", i.ToString());
                            return g;
                        }).ToArray());
                    }
                    else if (f.FieldType == typeof(Sprite))
                    {
                        // Each Sprite field gets its own 1x1 sprite named after the resolved name,
                        // which "screen" prints as [name].
                        var pic = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                        pic.name = name;
                        f.SetValue(c, pic);
                    }
                    else if (f.FieldType.IsSubclassOf(typeof(Component)))
                    {
                        // The named object's component; with no such object, a script's field takes the scene's one.
                        var o = made.GetValueOrDefault(name);
                        // An object of that name made in this scene gives its component, or a new
                        // one added to it; without one, a non-UI type takes the first matching
                        // component on any object in the scene; UI types never borrow, so each UI
                        // field gets a component on its own named object.
                        f.SetValue(c, o?.GetComponent(f.FieldType)
                            ?? (o == null && f.FieldType.Namespace != "UnityEngine.UI"
                                ? made.Values.Select(g => g.GetComponent(f.FieldType)).FirstOrDefault(x => x != null) : null)
                            ?? Blank(name).AddComponent(f.FieldType));
                    }
                }
        });
        // Makes the same call as the "touch" command between carcube and road, only in scenes that
        // hold both.
        if (made.TryGetValue("carcube", out var car) && made.TryGetValue("road", out var road)) EngineHost.Touch(car, road);
    }
}
