// Server stand-in, the fight: two sides of six slots (red, the attacker, and blue) fight formation
// by formation (slots 1-2, 3-4 and 5-6 of each side), card against card, turn by turn in the order
// their speeds give, with the values the card table (Data/NewCardInfo) gives each card at its
// level. The log is written in the format the client's playback reads (SGFParser.Parser), so the
// client plays back what was computed here. Tasks, PVP and the boss call Fight with their sides.
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Script.Effect.Fight.FightEvent;
using CardGame.Enums;

namespace Server
{
    /// <summary>A card in a fight: its template, its level and the values its table row gives it there.</summary>
    public class Fighter
    {
        public int CardId;
        public int Level;
        public int Hp, MaxHp, Attack, Speed, Armor, Toughness, HitRate, DodgeRate, CritRate;

        /// <summary>
        /// The card at a level: hp and attack grow evenly from the row's minimum at level 1 to its
        /// maximum at the row's maxLevel; the rest are the row's. Null for a card not in the table.
        /// </summary>
        public static Fighter Of(int cardId, int level)
        {
            Dictionary<string, string> row = Tables.Row("NewCardInfo", "cardid", cardId);
            if (row == null) return null;
            int maxLevel = Math.Max(2, GameRules.Int(row, "maxLevel"));
            float grow = (float)(Math.Min(Math.Max(level, 1), maxLevel) - 1) / (maxLevel - 1);
            Fighter f = new Fighter { CardId = cardId, Level = Math.Max(level, 1) };
            f.MaxHp = f.Hp = (int)(GameRules.Int(row, "minHP") + (GameRules.Int(row, "maxHP") - GameRules.Int(row, "minHP")) * grow);
            f.Attack = (int)(GameRules.Int(row, "minAtk") + (GameRules.Int(row, "maxAtk") - GameRules.Int(row, "minAtk")) * grow);
            f.Speed = Math.Max(1, GameRules.Int(row, "minSpeed"));
            f.Armor = GameRules.Int(row, "armor");
            f.Toughness = GameRules.Int(row, "toughness");
            f.HitRate = GameRules.Int(row, "hitRate");
            f.DodgeRate = GameRules.Int(row, "dodgeRate");
            f.CritRate = GameRules.Int(row, "criticaleRate");
            return f;
        }
    }

    public partial class GameRules
    {
        const int MaxMp = 100;
        /// <summary>An attack's result as the client's attacks play it (NormalAttackNew, HitResult): 1 a hit, 2 a critical hit, 3 a miss.</summary>
        const byte ResultHit = 1, ResultCrit = 2, ResultMiss = 3;

        /// <summary>
        /// Fights red against blue (six slots each, null for an empty slot) and returns the result
        /// the client's reply carries: red wins the fight when it wins two formations of three, a
        /// formation going to red when no blue card is left standing in it; the stars
        /// (fightSource) are the formations a winning red took. dropsOnDeath, when given, names
        /// what a blue slot's card drops when it falls, as (sCDropItemType, id, value) triples.
        /// </summary>
        public FightResult Fight(Fighter[] red, Fighter[] blue, Func<int, List<int[]>> dropsOnDeath = null)
        {
            Random rng;
            lock (m_Random) rng = new Random(m_Random.Next());
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            int round = 0, zhenWon = 0;

            w.Write((byte)FightEventType.FET_FIGHTING_ALLSTART);
            w.Write((byte)FightEventType.FET_PREFIGHT_CARD_ATTRIB);
            w.Write(round);
            List<int> present = new List<int>();
            for (int id = 1; id <= 12; id++) if (At(red, blue, id) != null) present.Add(id);
            w.Write((byte)present.Count);
            foreach (int id in present)
            {
                Fighter f = At(red, blue, id);
                w.Write(id); w.Write(f.Hp); w.Write(f.MaxHp); w.Write(0); w.Write(MaxMp); w.Write(f.Speed);
                w.Write((byte)MaxMp);
            }

            for (int zhen = 1; zhen <= 3; zhen++)
            {
                WriteEvent(w, FightEventType.FET_FIGHTING_ONE_BEGIN, round, zhen);
                Queue<int> reds = Standing(red, blue, zhen * 2 - 1), blues = Standing(red, blue, zhen * 2 + 5);
                if (reds.Count > 0 && blues.Count > 0)
                {
                    int r = reds.Dequeue(), b = blues.Dequeue();
                    WriteEvent(w, FightEventType.FET_FIGHTING_CHARACTER_ENTER, round, r);
                    WriteEvent(w, FightEventType.FET_FIGHTING_CHARACTER_ENTER, round, b);
                    // Each card acts again 10000 / speed after it acted; the earlier acts, red on a tie.
                    double clock = 0, nextRed = 10000.0 / At(red, blue, r).Speed, nextBlue = 10000.0 / At(red, blue, b).Speed;
                    while (true)
                    {
                        bool redActs = nextRed <= nextBlue;
                        int src = redActs ? r : b, tgt = redActs ? b : r;
                        clock = redActs ? nextRed : nextBlue;
                        Attack(w, rng, ++round, src, tgt, At(red, blue, src), At(red, blue, tgt));
                        if (redActs) nextRed += 10000.0 / At(red, blue, r).Speed; else nextBlue += 10000.0 / At(red, blue, b).Speed;
                        if (At(red, blue, tgt).Hp > 0) continue;

                        WriteEvent(w, FightEventType.FET_FIGHTING_CHARACTER_DIE, round, tgt, 0);
                        if (redActs && dropsOnDeath != null) WriteDrops(w, src, tgt, dropsOnDeath(tgt - 7));
                        Queue<int> side = redActs ? blues : reds;
                        if (side.Count == 0)
                        {
                            WriteEvent(w, FightEventType.FET_FIGHTING_CHARACTER_LEAVE, round, src);
                            break;
                        }
                        int next = side.Dequeue();
                        WriteEvent(w, FightEventType.FET_FIGHTING_CHARACTER_ENTER, round, next);
                        if (redActs) { b = next; nextBlue = clock + 10000.0 / At(red, blue, b).Speed; }
                        else { r = next; nextRed = clock + 10000.0 / At(red, blue, r).Speed; }
                    }
                }
                bool redTakes = Standing(red, blue, zhen * 2 + 5).Count == 0;
                if (redTakes) zhenWon++;
                w.Write((byte)FightEventType.FET_FIGHTING_ONE_END);
                w.Write(round);
                w.Write((byte)zhen);
                w.Write((byte)(redTakes ? 1 : 0));
            }

            bool win = zhenWon >= 2;
            WriteEvent(w, FightEventType.FET_FIGHTING_FINISH, round, 1);
            w.Write((byte)(win ? 1 : 0));
            w.Flush();

            FightResult result = new FightResult();
            result.result = (byte)(win ? FightResult.eRedWin : 0);
            result.fightSource = (byte)(win ? zhenWon : 0);
            result.redLearderPos = LeaderPos(red);
            result.blueLearderPos = LeaderPos(blue);
            Describe(red, out result.redTIDs, out result.redLevels, out result.redHPs, out result.redSpeeds, out result.redAttacks);
            Describe(blue, out result.blueTIDs, out result.blueLevels, out result.blueHPs, out result.blueSpeeds, out result.blueAttacks);
            result.data = stream.ToArray();
            return result;
        }

        /// <summary>A player's side: the cards of his lineup (PlayerState.Lineup) by slot, at their levels.</summary>
        public static Fighter[] LineupFighters(PlayerState p)
        {
            Fighter[] side = new Fighter[6];
            for (int i = 0; i < side.Length && i < p.Lineup.Length; i++)
            {
                OwnedCard card = p.Cards.Find(c => c.Rid == p.Lineup[i]);
                if (card != null) side[i] = Fighter.Of(card.CardId, card.Level);
            }
            return side;
        }

        /// <summary>One attack: a miss when the roll passes hit rate less dodge rate, else attack less armor (at least 1), doubled on a critical hit (critical rate less toughness).</summary>
        static void Attack(BinaryWriter w, Random rng, int round, int srcId, int tgtId, Fighter src, Fighter tgt)
        {
            byte outcome = ResultHit;
            int damage = 0;
            if (rng.Next(100) >= Math.Max(5, src.HitRate - tgt.DodgeRate)) outcome = ResultMiss;
            else
            {
                damage = Math.Max(1, src.Attack - tgt.Armor);
                if (rng.Next(100) < src.CritRate - tgt.Toughness) { damage *= 2; outcome = ResultCrit; }
                tgt.Hp = Math.Max(0, tgt.Hp - damage);
            }
            w.Write((byte)FightEventType.FET_FIGHTING_ATTACK_NORMAL);
            w.Write(round); w.Write(srcId); w.Write(tgtId);
            w.Write(0);                        // skill
            w.Write((byte)0);                  // state: a plain attack
            w.Write((byte)1); w.Write(-damage); // values: the change of the target's hp
            foreach (Fighter f in new[] { src, tgt })
            {
                w.Write(f.Hp); w.Write(f.MaxHp); w.Write(0); w.Write(MaxMp); w.Write(f.Speed);
            }
            w.Write(outcome);
            w.Write(0); w.Write(0); w.Write(0); // counter, rebound and reflected damage
            w.Write((byte)0);                  // attacks again
            w.Write((byte)0);                  // buffs
        }

        static void WriteDrops(BinaryWriter w, int srcId, int tgtId, List<int[]> drops)
        {
            if (drops == null || drops.Count == 0) return;
            w.Write((byte)FightEventType.FET_FIGHTING_DROPITEM);
            w.Write(srcId); w.Write(tgtId);
            w.Write((byte)0);
            w.Write((byte)drops.Count);
            foreach (int[] d in drops) { w.Write((byte)d[0]); w.Write(d[1]); w.Write(d[2]); }
        }

        static void WriteEvent(BinaryWriter w, FightEventType type, params int[] values)
        {
            w.Write((byte)type);
            foreach (int v in values) w.Write(v);
        }

        /// <summary>The fighter of a player id: 1 to 6 red slots, 7 to 12 blue slots.</summary>
        static Fighter At(Fighter[] red, Fighter[] blue, int id)
        {
            Fighter[] side = id <= 6 ? red : blue;
            int slot = (id - 1) % 6;
            return slot < side.Length ? side[slot] : null;
        }

        /// <summary>The player ids of a formation's two slots (first id given) whose cards still stand.</summary>
        static Queue<int> Standing(Fighter[] red, Fighter[] blue, int firstId)
        {
            Queue<int> q = new Queue<int>();
            for (int id = firstId; id <= firstId + 1; id++)
            {
                Fighter f = At(red, blue, id);
                if (f != null && f.Hp > 0) q.Enqueue(id);
            }
            return q;
        }

        static byte LeaderPos(Fighter[] side)
        {
            for (int i = 0; i < side.Length; i++) if (side[i] != null) return (byte)i;
            return 0;
        }

        static void Describe(Fighter[] side, out int[] ids, out byte[] levels, out int[] hps, out int[] speeds, out int[] attacks)
        {
            ids = new int[6]; levels = new byte[6]; hps = new int[6]; speeds = new int[6]; attacks = new int[6];
            for (int i = 0; i < 6 && i < side.Length; i++)
            {
                if (side[i] == null) continue;
                ids[i] = side[i].CardId;
                levels[i] = (byte)side[i].Level;
                hps[i] = side[i].MaxHp;
                speeds[i] = side[i].Speed;
                attacks[i] = side[i].Attack;
            }
        }
    }
}
