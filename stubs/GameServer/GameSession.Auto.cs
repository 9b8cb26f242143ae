// Stand-in for the game server: a potion drunk from the skill bar or the life and mana globes
// (220: `61` with `updateItems` or `xoaItems`, or a notice when the bag holds none of that kind),
// and the Dark Spirit's mode (213: `qtStatus`) and attacks (212: `qAttack`), which the others on the
// map are shown.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        // newUIByVelvevel.clickbomgi: 1 life (14:1), 2 mana (14:2), 3 shield (14:3, nothing to fill:
        // no shield is lost here); the first stack of that kind in the bag loses one.
        private void DrinkPotion(int kind)
        {
            if (Character == null || kind < 1 || kind > 3)
            {
                return;
            }
            foreach (KeyValuePair<int, Item> o in Character.Items)
            {
                if (o.Key >= 20 && o.Key < 84 && o.Value.Gr == 14 && o.Value.Id == kind)
                {
                    Drink(o.Key, o.Value);
                    return;
                }
            }
            Notice("You have no potion of that kind");
        }

        // newUIByVelvevel.updateMauManaSD counts the stacks when one changes, not when one goes:
        // the last of a stack is shown at level 0 before it goes.
        private void Drink(int pos, Item it)
        {
            if (it.Id == 1)
            {
                Character.Hurt = 0;
            }
            else if (it.Id == 2)
            {
                Character.Spent = 0;
            }
            string used = TakeOne(pos, it);
            if (it.Level == 0)
            {
                Send(LifeElement(), GamePacket.Element("updateItems", "pos", pos, "data", state.Fields(it)), used);
                return;
            }
            Send(LifeElement(), used);
        }

        // gamerClass.quatinhStatus: index,mode.
        private void SpiritMode(int mode)
        {
            ToOthers(GamePacket.Element("qtStatus", "data", AIndex + "," + mode));
        }

        // gamerClass.checkQuaTinhAttack: index, the spirit's x,y,z and its target's x,y,z.
        private void SpiritAttack(byte[] p)
        {
            string data = AIndex.ToString();
            for (int i = 6; i <= 16; i += 2)
            {
                data += "," + (short)GamePacket.Short(p, i);
            }
            ToOthers(GamePacket.Element("qAttack", "data", data));
        }

        private void ToOthers(string e)
        {
            if (Character == null || !Shown)
            {
                return;
            }
            foreach (GameSession s in tcp.OnMap(Character.Map, this))
            {
                s.Send(e);
            }
        }
    }
}
