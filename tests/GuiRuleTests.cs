/*
 * Drives the armory, game-over and toast screens through clicks and frame steps inherited from
 * GameTest, and also checks the GUI helper classes directly. Most tests first call Armory, which
 * edits and saves the current data before the armory opens, so the screen is built from the edited
 * gold and turret list. Assertions then read either the data in DataManager.Instance.CurrentData
 * or the text and active objects found by name. The last test changes the static GUI.matrix and
 * sets it back to identity, so later tests start with an untransformed GUI.
 */
using System.Linq;
using Assets.Logic;
using Assets.Logic.Actors.Shells;
using Assets.Logic.Actors.Turrets;
using Assets.Logic.Data;
using Assets.Logic.GUIS;
using Assets.Logic.GUIS.Toastz;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules of the armory, the game-over screen and the toast, and the GUI helpers.
    /// </summary>
    public class GuiRuleTests : GameTest
    {
        /// <summary>
        /// Saves the title's new data with more gems and turrets, then opens the armory.
        /// </summary>
        private static void Armory(int gold, int moreTurrets, bool openArmory = true)
        {
            Frames(1);
            var data = DataManager.Instance.CurrentData;
            data.Gold = gold;
            // Each extra turret is unlocked and has a fresh CompactShell, and the loop index keeps
            // the labels distinct; with moreTurrets 0 the store is left as it was.
            for (int i = 0; i < moreTurrets; i++)
            {
                data.TurretTressure.Add(new CompactTurret { TurretType = TurretTypes.TR2, Label = "Gatling " + i, Unlocked = true, Shell = new CompactShell() });
            }
            // Saving before OpenArmory means the armory reads the edited data; with openArmory
            // false the armory is not opened and the game-over tests go on to StartMatch with the
            // saved data.
            DataManager.Instance.SaveData();
            if (openArmory)
            {
                OpenArmory();
            }
        }

        /// <summary>
        /// Counts active turret boxes by their clone name; the paging tests use this count to see
        /// how many turrets the current page shows.
        /// </summary>
        private static int Boxes()
        {
            return Engine.Active().Count(g => g.name == "TurretBox(Clone)");
        }

        /// <summary>
        /// A null result from Find is read as the control not being on screen.
        /// </summary>
        private static bool Shown(string name)
        {
            return Find(name) != null;
        }

        [Fact]
        public void FullSocketsGiveTheLastTurretsPlaceAndIndicesStayContiguous()
        {
            // Armory adds 2 turrets, and the three Mounted flags asserted below show the store
            // then holds three. The Duster is unlocked directly in the data before its box, index
            // 1, is tapped.
            Armory(5, 2);
            DataManager.Instance.CurrentData.Vehicles.First(v => v.Label == "Duster").Unlocked = true;
            Click("VehicleBox(Clone)", 1);
            // A frame is stepped before each tap, so each tap acts on the boxes as redrawn after
            // the previous tap. After boxes 0, 1, 2 and then 0 again, only the turret from store
            // slot 2 is expected on the car, at socket 0, and the Mounted flags must agree with
            // the car's list.
            foreach (var box in new[] { 0, 1, 2, 0 })
            {
                Frames(1);
                Click("TurretBox(Clone)", box);
            }

            var data = DataManager.Instance.CurrentData;
            var mounted = data.Vehicle.Turrets.Single();
            Assert.Equal(data.TurretTressure[2].ID, mounted.ID);
            Assert.Equal(0, mounted.SocketIndex);
            Assert.Equal(new[] { false, false, true }, data.TurretTressure.Select(t => t.Mounted));
        }

        [Fact]
        public void TappingTheVehicleAgainKeepsItsTurretMountedSoItCanBeUnmounted()
        {
            OpenArmory();
            // The expected 0/1 shows that the second turret tap took the turret off again, which
            // requires the second vehicle tap to have left it mounted.
            foreach (var box in new[] { "VehicleBox(Clone)", "TurretBox(Clone)", "VehicleBox(Clone)", "TurretBox(Clone)" })
            {
                Click(box);
                Frames(1);
            }

            Assert.Equal("Mounted Turrets: 0/1", Text("TurrentInfoText"));
        }

        [Fact]
        public void LockedVehicleNeedsTheGemsAndThePreviousVehicle()
        {
            // With 5 gems, the 20-gem unlock prompt for box 1 ends in the not-enough-gems toast.
            Armory(5, 0);
            Click("VehicleBox(Clone)", 1);
            Assert.Equal("Do you want to unlock this item for 20 gems?", Text("TxMessage"));
            Click("BtnYes");
            Assert.Equal("You haven't got enough gems!", Text("TxMessage"));
            Click("BtnOK");

            // Gold is raised in the data without saving. Box 2 is then refused because box 1 is
            // still locked, even with enough gems.
            DataManager.Instance.CurrentData.Gold = 100;
            Frames(1);
            Click("VehicleBox(Clone)", 2);
            Click("BtnYes");
            Assert.Equal("Unlock previous vehicles first!", Text("TxMessage"));

            Frames(1);
            // Unlocking box 1 first succeeds: 100 - 20 leaves 80 gems, and child 1 of
            // VehicleContainer then shows the Duster label.
            Click("VehicleBox(Clone)", 1);
            Click("BtnYes");
            Frames(2);
            Assert.Equal(80, DataManager.Instance.CurrentData.Gold);
            Assert.Equal("Duster", Find("VehicleContainer").transform.GetChild(1).Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void ArmoryPagesTurretsThreeAtATime()
        {
            // Six extra turrets plus the starting one make seven, so pages of three hold 3, 3 and
            // 1. The first NextBtn click lands on the middle page, where both arrows show.
            Armory(5, 6);
            Click("NextBtn");
            Frames(1);
            Assert.Equal(3, Boxes());
            Assert.True(Shown("PrevBtn") && Shown("NextBtn"));

            Click("NextBtn");
            Frames(1);
            Assert.Equal(1, Boxes());
            Assert.False(Shown("NextBtn"));
            // ChangePage(1) on the last page is expected to leave the page in place, still showing
            // one box.
            Find("Canvas").GetComponent<TurretArmory>().ChangePage(1);
            Frames(1);
            Assert.Equal(1, Boxes());

            // Two PrevBtn clicks with no frame between them return to the first page, which shows
            // three boxes and hides PrevBtn.
            Click("PrevBtn");
            Click("PrevBtn");
            Frames(1);
            Assert.Equal(3, Boxes());
            Assert.False(Shown("PrevBtn"));
        }

        [Fact]
        public void GameOverRefusesLootWhenTheArmoryHoldsFifteen()
        {
            // TurretLimit - 1 extra turrets plus the starting one fill the store to the limit, and
            // the expected counter text 15/15 puts that limit at 15.
            Armory(5, DataManager.TurretLimit - 1, false);
            StartMatch();
            // Two frames after the life loss let the game-over menu appear before Keep is clicked.
            Manager.Instance.Player.Life -= 100;
            Frames(2);
            // Keeping the loot with a full store shows the full-armory toast and leaves the store
            // count at the limit.
            Click("Keep");

            Assert.Equal("Armory is full!", Text("TxMessage"));
            Assert.Equal("15/15", Text("TurretCounter"));
            Assert.Equal(DataManager.TurretLimit, DataManager.Instance.CurrentData.TurretTressure.Count);
        }

        [Fact]
        public void GameOverPagesOnlyThroughTheStoredTurrets()
        {
            // With six stored turrets, two NextPage clicks are expected to end on page index 1
            // showing two boxes. The second click must therefore not move past the last page.
            Armory(5, 5, false);
            StartMatch();
            Player.Life -= 100;
            Frames(2);
            Click("NextPage");
            Frames(1);
            Click("NextPage");
            Frames(1);

            Assert.Equal(1, Find("GameOverMenu").GetComponent<GameOverMenu>().PageIndex);
            Assert.Equal(2, Boxes());
        }

        [Fact]
        public void ToastShowsTheButtonsOfItsType()
        {
            // RunMatch with no vehicle selected shows an OK-only toast. Delete asks a yes/no
            // question, and BtnNo closes the toast entirely.
            Armory(5, 0);
            Click("RunMatch");
            Assert.Equal("Select a vehicle!", Text("TxMessage"));
            // The three booleans line up with BtnYes, BtnNo and BtnOK, in that order.
            Assert.Equal(new[] { false, false, true }, new[] { "BtnYes", "BtnNo", "BtnOK" }.Select(Shown));

            Click("Delete");
            Assert.Equal("Are you sure?", Text("TxMessage"));
            Assert.Equal(new[] { true, true, false }, new[] { "BtnYes", "BtnNo", "BtnOK" }.Select(Shown));
            Click("BtnNo");
            Assert.False(Shown("Toast"));
        }

        [Fact]
        public void StoreErrorIsShownAsAToast()
        {
            // The failed purchase shows the store's error as an OK toast and leaves the 5 gems set
            // by Armory unchanged.
            Armory(5, 0);
            Click("StoreBtn");
            Frames(1);
            Click("Pack2");

            Assert.Equal("No store item with id t_upd_pck_2", Text("TxMessage"));
            Assert.True(Shown("BtnOK"));
            Assert.Equal(5, DataManager.Instance.CurrentData.Gold);
        }

        [Fact]
        public void MultiKeyDictionaryAddsOnReadAndChecksBothKeys()
        {
            // ContainsKey adds nothing, since the dictionary is still empty afterwards. Reading
            // the missing outer key b through the indexer creates an empty inner entry, which
            // brings Count to 2.
            var dictionary = new MultiKeyDictionary<string, int, string>();
            Assert.False(dictionary.ContainsKey("a", 1));
            Assert.Empty(dictionary);

            dictionary["a"][1] = "one";
            Assert.True(dictionary.ContainsKey("a", 1));
            Assert.False(dictionary.ContainsKey("a", 2));
            Assert.Empty(dictionary["b"]);
            Assert.Equal(2, dictionary.Count);
        }

        [Fact]
        public void GuiLockerMapsTheReferenceScreenToTheScreen()
        {
            // The expected values fit an 800 by 480 reference screen shown on 1920 by 1080.
            // DIPWidth(0.13) gives 0.13 × 800 = 104, MapVector scales 1920 by 1080 down to 800 by
            // 480 and leaves z alone, and ConvertPostition scales the reference point 400, 240 up
            // to 960, 540.
            Assert.Equal(104, GUILocker.DIPWidth(0.13f), 3);
            Assert.Equal(new Vector3(800, 480, 5), GUILocker.MapVector(new Vector3(1920, 1080, 5)));
            var position = GUILocker.ConvertPostition(new Vector2(400, 240));
            Assert.Equal(960, position.x, 3);
            Assert.Equal(540, position.y, 3);

            // Lock makes GUI.matrix map screen points back to reference coordinates. Because
            // GUI.matrix is static Unity state, it is set back to identity so later tests are not
            // affected.
            GUILocker.Lock();
            Assert.Equal(new Vector3(400, 240, 0), GUI.matrix.MultiplyPoint(new Vector3(960, 540, 0)));
            GUI.matrix = Matrix4x4.identity;
        }
    }
}
