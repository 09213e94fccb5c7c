/*
 * Keeps every Contestant in one static list, to which each constructor adds itself, ranked by
 * descending total score. The score setters find contestants by name, add points, and record level
 * data in conqueredBounties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Contestant : System.IComparable<Contestant> {
    
    private static List<Contestant> _list;
    public string name;
    public int id;
    public float totalScore;
    public Color color;
    public Sprite sprite;

    public LevelData[] conqueredBounties;

    public Contestant(string contestantName, Color contestantColor, float contestantScore) {
        if (_list == null) {
            _list = new List<Contestant> ();
        }
        name = contestantName;
        // id is the list count before adding, so ids follow creation order even though the list is
        // re-sorted by score.
        id = list.Count;
        totalScore = contestantScore;
        color = contestantColor;
        sprite = Resources.Load<Sprite>("Sprites/" + name.Replace(" ", string.Empty));
        _list.Add (this);
        _list.Sort ();
        conqueredBounties = new LevelData[9];

    }

    public static List<Contestant> list {
        get {
            _list.Sort();
            return _list;
        }
    }

    /// <summary>
    /// Negated so List.Sort puts the highest score first; for example, 30 sorts before 10.
    /// </summary>
    public int CompareTo(Contestant other) {
        return -totalScore.CompareTo(other.totalScore);
    }

    public static void SetPlayerScore(int playerScore) {
        for (int i = 0, l = _list.Count; i < l; i++) {
            // Matches by name, so the player's entry is the one named Old Man; the score is also
            // written onto the shared current level data before that data is stored.
            if (_list[i].name == "Old Man") {
                Global.currentLevelData.totalBountyPointsAwarded = playerScore;
                _list[i].conqueredBounties[Global.currentLevel - 1] = Global.currentLevelData;
                _list[i].totalScore += playerScore;
            }
        }
    }

    public static void SetContestantScore(string contestantName, LevelData levelData) {
        for (int i = 0, l = _list.Count; i < l; i++) {
            if (_list [i].name == contestantName) {
                _list [i].conqueredBounties [Global.currentLevel] = levelData;
                _list [i].totalScore += levelData.totalBountyPointsAwarded;
            }
        }
    }
    public static void Clear() {
        _list.Clear();
    }

    /// <summary>
    /// A name followed by " | " for each contestant, in current list order.
    /// </summary>
    public static string ToString() {
        string s = string.Empty;
        for (int i = 0, l = _list.Count; i < l; i++) {
            s += _list[i].name + " | ";
        }
        return s;
    }

    public class ContestantComparer : IComparer<Contestant> {
        public int Compare(Contestant a, Contestant b) {
            return a.CompareTo (b);
        }
    }
}
