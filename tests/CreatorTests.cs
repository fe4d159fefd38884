/*
 * Runs the map creator in scene 32 under gamemode 3 through one long session. The session covers
 * selecting objects with number keys, placing with the right mouse button and deleting with the
 * left, test-playing with R and returning with Q. It then reaches the finish pad, uses P, opens
 * and closes the control screen, moves the free camera, and leaves with Escape. Each step starts
 * from the state the previous one left, so the steps cannot be reordered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CreatorTests : Checked
{
    [Fact]
    public void MapCreatorPlacesDeletesTestPlaysAndReturns()
    {
        Game.Load(32, ("Gamemode", 3));
        var creator = Game.Get<MapCreator>("MapCreator");
        // Alpha1 to Alpha8 select Objects[0] to Objects[7] with these labels in order;
        // KeyCode.Alpha1 + i works because the digit key codes are consecutive.
        string[] names = { "Block", "Wall", "Speed Enemy", "Jump Enemy", "Armor Enemy", "Explosive Enemy", "Jump Pad", "Finish Pad" };
        for (int i = 0; i < 8; i++)
        {
            Game.Hold(KeyCode.Alpha1 + i);
            Assert.Equal((creator.Objects[i], names[i]), (creator.SelectedObject, creator.SelectedObjectText.text));
        }
        Game.Hold(KeyCode.Alpha2);
        Game.Hold(KeyCode.Mouse1);
        // A wall placed without aiming lands at the origin; the left click then deletes it and
        // leaves Ground alone.
        Assert.Equal(Vector3.zero, GameObject.Find("Wall(Clone)").transform.position);
        Game.Hold(KeyCode.Mouse0);
        Assert.Equal(0, Game.Count("Deletable"));
        Assert.NotNull(GameObject.Find("Ground"));
        Game.Hold(KeyCode.Alpha3);
        Game.Hold(KeyCode.Mouse1);
        // An enemy that dies in the editor and is then deleted leaves no corpse behind.
        GameObject.Find("Speed Enemy(Clone)").GetComponent<zomiebehavior>().health = 0;
        Host.Frame();
        Game.Hold(KeyCode.Mouse0);
        Assert.Null(GameObject.Find("DeadEnemy(Clone)"));

        // The finish pad is placed at a chosen screen point, and its position is kept for the walk
        // onto it below.
        Host.PointMouse(960, 700);
        Game.Hold(KeyCode.Alpha8);
        Game.Hold(KeyCode.Mouse1);
        var finish = GameObject.Find("Finish Pad(Clone)").transform.position;
        Game.Hold(KeyCode.R);
        Assert.True(creator.Player.activeSelf && !creator.PlaceHolder.activeSelf && !creator.CreatorCanvas.activeSelf && creator.PlayerHUD.activeSelf);
        // Test play starts with full health of 20 and gun 1.
        Assert.Equal((20f, 1), (Game.Gun.health, Game.Player.GetComponent<Player>().GunID));
        Game.Hold(KeyCode.W, 10);
        Game.Hold(KeyCode.Q);
        Assert.False(creator.Player.activeSelf);
        Assert.True(creator.PlaceHolder.activeSelf && creator.CreatorCanvas.activeSelf);
        // Q sends the player back to SpawnPoint and locks the cursor again.
        Assert.Equal(creator.SpawnPoint.position, creator.Player.transform.position);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Game.Hold(KeyCode.R);
        // Standing just above the finish pad ends test play within 20 frames; the player and
        // placeholder are then reset by hand for the P check.
        creator.Player.transform.position = finish + new Vector3(0, 1.4f, 0);
        Host.Frame(20);
        Assert.False(creator.Player.activeSelf);
        creator.Player.SetActive(true);
        creator.PlaceHolder.SetActive(false);
        Game.Hold(KeyCode.P);
        Assert.True(!creator.Player.activeSelf && creator.PlaceHolder.activeSelf);

        Game.Hold(KeyCode.C);
        Assert.True(creator.ControlScreen.activeSelf && !creator.Crosshair.activeSelf);
        Game.Hold(KeyCode.H);
        Assert.True(!creator.ControlScreen.activeSelf && creator.Crosshair.activeSelf);
        var start = creator.transform.position;
        // The net movement asserted below is 10 units of x from 50 frames of D, and 2 units of y
        // from three frames of Space followed by one of LeftShift.
        Game.Hold(KeyCode.D, 50);
        Game.Hold(KeyCode.Space, 3);
        Game.Hold(KeyCode.LeftShift);
        Assert.Equal(start + new Vector3(10, 2, 0), creator.transform.position);
        Game.Hold(KeyCode.Escape);
        Host.Frame(50);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
