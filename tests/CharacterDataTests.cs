/*
 * Tests that character data loads from the CharacterInfos resource by index with its price, soul
 * cost and buff traits, and that an index past the data gives an empty entry. Another check plants
 * XML comments in the cached resource text, then clears the manager's static singleton and reader
 * so the data is parsed again. The other tests cover how PlayerType fills m_PlayerBuffs from the
 * character picked by NowChoiceModle, and how PlayerBuff.DoCompute applies and reverses each
 * operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quatevia.Character;
using Quatevia.Config;
using UnityEngine;
using UserData;
using Xunit;

namespace Tests
{
    public class CharacterDataTests
    {
        [Fact]
        public void J11_EveryCharacterIsReadInOrderWithItsPriceAndTraits()
        {
            Play.Start("Opening");
            CharacterDataManager data = CharacterDataManager.Instance;
            // The first ten entries are named devil000 to devil009 in index order.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal("devil00" + i, data.getCharacterDataByIndex(i).getName());
            }
            // Entry 1 costs 100 coins and no soul stones, and has exactly one trait, a magnet that
            // adds 3.
            CharacterData first = data.getCharacterDataByIndex(1);
            Assert.Equal(100, first.getPrice());
            Assert.Equal(0, first.getSoul());
            BuffData magnet = Assert.Single(first.getBuffData());
            Assert.Equal(TrapTypeConfig.Magnet, magnet.TrapType);
            Assert.Equal(ComputeType.Add, magnet.Compute);
            Assert.Equal(3, magnet.BuffValue);
            Assert.Equal(3, data.getCharacterDataByIndex(2).getSoul());
            Assert.Equal(2, data.getCharacterDataByIndex(9).getBuffData().Count);

            // Index 10 is past the data: the manager returns an entry with a null name and no
            // buffs, and does not throw.
            CharacterData none = data.getCharacterDataByIndex(10);
            Assert.Null(none.getName());
            Assert.Empty(none.getBuffData());

            // Comments among and inside the entries are skipped.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "CharacterInfo", "CharacterInfos.xml");
            // Resources keeps loaded assets in a private static cache, so replacing the entry here
            // makes the next load read the altered text.
            var cache = (Dictionary<string, UnityEngine.Object>)typeof(Resources).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Puts one XML comment before entry 1's start tag and another just inside it.
            cache["CharacterInfo/CharacterInfos"] = new TextAsset(File.ReadAllText(file).Replace("<CharacterInfo no=\"1\">", "<!-- a --><CharacterInfo no=\"1\"><!-- b -->"));
            // Clearing the singleton and setting a new reader makes Instance parse the altered
            // text and not return the earlier result.
            typeof(CharacterDataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(CharacterDataManager).GetField("CDR", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new CharacterDataReader());
            // The price and the last entry are unchanged, so the comments shift nothing.
            Assert.Equal(100, CharacterDataManager.Instance.getCharacterDataByIndex(1).getPrice());
            Assert.Equal("devil009", CharacterDataManager.Instance.getCharacterDataByIndex(9).getName());
        }

        [Fact]
        public void TraitsFillTheirOwnBuffSlotAndOthersLeaveValuesAsTheyAre()
        {
            Play.Start("Opening");
            // The index must be set before Init, which reads the matching character's data.
            PlayerType.Instance.NowChoiceModle = 9;
            PlayerType.Instance.Init();
            PlayerBuff[] buffs = PlayerType.Instance.m_PlayerBuffs;
            Assert.Equal("devil009", PlayerType.Instance.CharacterData.getName());
            Assert.NotNull(PlayerType.Instance.PlayerModel);
            Assert.True(buffs[3].CheckThisIsNotEmpty());
            // Slot 3 is filled and turns a base of 0 into 15.
            Assert.Equal(15f, buffs[3].DoCompute(false, 0));
            Assert.True(buffs[4].CheckThisIsNotEmpty());
            Assert.False(buffs[0].CheckThisIsNotEmpty());
            // An empty slot returns its input unchanged: 7 in, 7 out.
            Assert.Equal(7f, buffs[0].DoCompute(true, 7));
        }

        [Fact]
        public void BuffComputesEachOperationAndIgnoresANonPositiveFactor()
        {
            // With the first settings, true adds 3 to 10 to give 13 and false subtracts 3 to give
            // 7. With the second, true multiplies 10 by 3 to give 30 and false divides by 2 to
            // give 5. Zero factors leave 10 unchanged both ways.
            Assert.Equal(13f, new PlayerBuff(0, 1, 3, 3, false).DoCompute(true, 10));
            Assert.Equal(7f, new PlayerBuff(0, 1, 3, 3, false).DoCompute(false, 10));
            Assert.Equal(30f, new PlayerBuff(2, 3, 3, 2, false).DoCompute(true, 10));
            Assert.Equal(5f, new PlayerBuff(2, 3, 3, 2, false).DoCompute(false, 10));
            Assert.Equal(10f, new PlayerBuff(2, 3, 0, 0, false).DoCompute(true, 10));
            Assert.Equal(10f, new PlayerBuff(2, 3, 0, 0, false).DoCompute(false, 10));
        }
    }
}
