using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One data table (Monster, Item or AbnormalState under Resources/Data); rows are ordered by id
/// from 1, so row id sits at param[id - 1].
/// </summary>
public class Entity_Monster : ScriptableObject
{
    public List<Param> param = new List<Param>();

    [System.Serializable]
    public class Param
    {
        public int id;
        public string name;
        public int hp;
        public int damage;
        public float variation;
        public float attack_speed;
        public int heal;
        public int zombieheal;
        public string tag;
        public string description;
    }
}
