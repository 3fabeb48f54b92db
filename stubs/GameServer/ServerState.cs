// Stand-in for the game server's data and its answers (the real server cannot be had here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer;

public sealed class Account
{
    public string Pseudo;
    public int Rank, RemoveAds, NbParty, Premium;
    public DateTime PremiumDate;
}

public sealed record Party(string Kind, string IdUser, string Pseudo, string Car, string Map, string WinLoose,
    string Time, string TimeString, string Boost, string Position);

public sealed class Ghost
{
    public string IdUser, Pseudo, Car, Boost, TimeString, Position;
    public float Time;
    public List<string> Lines;
}

public sealed class ServerState
{
    static readonly string[] Types = { "car", "boost", "wheel", "skin" };
    public Dictionary<string, Account> Accounts { get; } = new();
    // id_user -> type (car, boost, wheel, skin) -> unlocked ids
    public Dictionary<string, Dictionary<string, List<string>>> Items { get; } = new();
    public Dictionary<string, int> Crates { get; } = new();
    public List<Party> Parties { get; } = new();
    // map_name -> id_user -> that player's best run
    public Dictionary<string, Dictionary<string, Ghost>> Ghosts { get; } = new();

    public void SetPremium(string id, int level, DateTime date)
    {
        lock (this) { Accounts[id].Premium = level; Accounts[id].PremiumDate = date; }
    }

    public List<string> ItemsOf(string id, string type)
    {
        lock (this)
        {
            if (!Items.TryGetValue(id, out var all)) Items[id] = all = new();
            if (!all.TryGetValue(type, out var l)) all[type] = l = new();
            return l;
        }
    }

    public int CratesOf(string id) { lock (this) return Crates.GetValueOrDefault(id); }

    // The answer to a form post on that path, or null for an unknown path.
    public string Answer(string path, IReadOnlyDictionary<string, string> f)
    {
        lock (this)
        {
            string F(string k) => f.TryGetValue(k, out var v) ? v : "";
            string id = F("id_user");
            Accounts.TryGetValue(id, out var a);
            switch (path)
            {
                case "/GetUserData.php":
                    if (a == null) return "noAccount";
                    var s = $"{a.Pseudo}_{a.Rank}_{a.RemoveAds}_{a.NbParty}_{a.Premium}";
                    return a.Premium is 1 or 2 ? s + "_" + a.PremiumDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : s;
                case "/login.php":
                    if (a != null) return "user_deja_existant";
                    Accounts[id] = new Account { Pseudo = F("pseudo") };
                    return F("pseudo");
                case "/repertoire/game/login.php":
                    return a != null ? "existant" : "probleme";
                case "/Check_premium_update.php":
                    if (a == null) return "noAccount";
                    a.Premium = 0;
                    return "premium_" + a.Premium;
                case "/getItemList.php":
                    return "{" + string.Join(",", Types.Select(t => $"\"All{char.ToUpper(t[0])}{t[1..]}\":["
                        + string.Join(",", ItemsOf(id, t).Select(x => $"\"{x}\"")) + "]")) + "}";
                case "/unlockItem.php":
                    if (!Types.Contains(F("type"))) return "unknown_type";
                    var items = ItemsOf(id, F("type"));
                    if (!items.Contains(F("id_ref"))) items.Add(F("id_ref"));
                    return string.Join(",", items);
                case "/HaveReward.php": return AddCrates(id, 1);
                case "/HaveFiveReward.php": return AddCrates(id, 5);
                case "/HaveTenReward.php": return AddCrates(id, 10);
                case "/GetNbCrate.php": return CratesOf(id).ToString();
                case "/OpenCrate.php":
                    if (CratesOf(id) == 0) return "nocrate";
                    return (--Crates[id]).ToString();
                case "/save_score.php": case "/save_score_solo.php": case "/fail_game.php":
                    Parties.Add(new Party(path[1..^4], id, F("pseudo"), F("car_name"), F("map_name"), F("win_loose"),
                        F("time"), F("time_string"), F("BoostEffect"), F("ghost_position")));
                    if (a == null) return "noAccount";
                    return "ok_" + ++a.NbParty;
                case "/save_ghost.php":
                    return SaveGhost(id, F);
                case "/GetGhost.php":
                    var best = Ghosts.GetValueOrDefault(F("map_name"))?.Values.Where(g => g.IdUser != id)
                        .OrderBy(g => g.Time).FirstOrDefault();
                    return best == null ? "noghost" : string.Join("_", best.Pseudo, best.Car, best.Boost, best.TimeString,
                        best.Time.ToString(CultureInfo.InvariantCulture), best.Position);
            }
            return null;
        }
    }

    string AddCrates(string id, int n) => (Crates[id] = CratesOf(id) + n).ToString();

    string SaveGhost(string id, Func<string, string> f)
    {
        var g = new Ghost
        {
            IdUser = id, Pseudo = f("pseudo"), Car = f("car_name"), Boost = f("BoostEffect"), TimeString = f("time_string"),
            Position = f("ghost_position"), Time = float.Parse(f("time"), CultureInfo.InvariantCulture), Lines = new()
        };
        for (int j = 0; f("ghost_data" + j) != ""; j++) g.Lines.Add(f("ghost_data" + j));
        if (!Ghosts.TryGetValue(f("map_name"), out var map)) Ghosts[f("map_name")] = map = new();
        var old = map.GetValueOrDefault(id);
        if (old != null && old.Time <= g.Time) return "okghost";
        map[id] = g;
        return (old == null ? "first_score" : "new_best_time") + "!okghost";
    }
}
