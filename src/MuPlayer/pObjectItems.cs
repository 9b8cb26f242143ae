/*
 * Holds the state of one item slot: identifiers, group, level and load flags, with setup filling
 * in the item's type from a shared item table.
 */
using UnityEngine;

namespace MuPlayer
{
    public class pObjectItems
    {
        public int myColor;

        public int id;

        public int gr;

        public int active;

        public int level;

        public int type;

        public int model;

        public int statusLoad;

        public int exl;

        public void setup(int _id, int _gr, int _level, int _active)
        {
            this.id = _id;
            this.statusLoad = 1;
            this.gr = _gr;
            this.level = _level;
            // The type is read from the shared table, indexed first by group and then by id within
            // that group.
            this.type = ItemsClass.itemAr[_gr].itGr[_id].type;
        }
    }
}
