/*
 * Drives avatars through the pad input feed and checks walking, charged attacks, blocking and
 * dodging, damage rules, and the health and stamina bars on the first player's panel. Most tests
 * start a game with one to three pads, step frames with Host.Frames, then read positions, states,
 * the animator's "state" value and bar scales. Since each frame lasts 1/60 s, frame counts in the
 * tests are durations in sixtieths of a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : SceneTest
{
    // The x scale of a bar's fill or background on the panel of the first player.
    static float Bar(string bar, string part)
    {
        // The panel holds one child per bar, such as "health" or "stamina", and each holds "fill"
        // and "fillBG", and First throws if a name is missing.
        Transform frame = GameData.instance.ActiveList[0].panel.transform.children.First(c => c.gameObject.name == bar);
        return frame.children.First(c => c.gameObject.name == part).localScale.x;
    }

    static int AnimatorState(Player player)
    {
        // Reads the integer "state" parameter of the avatar's child Animator, which these tests
        // expect as 0 when idle, 1 when walking and 6 after a dodge.
        return player.GetComponentInChildren<Animator>().values["state"];
    }

    [Fact]
    public void TheLeftStickWalksTheAvatarWithFacingAndWaddle()
    {
        StartGame(1);
        Player player = Avatar(0);
        Host.SetAxis("Joy1_LA_X", -1);
        Host.Frames(30);
        // Thirty frames with the stick fully left make half a second of walking.
        Assert.Equal(-7, player.transform.position.x, 3);
        Assert.Equal(Player.state.Walk, player.CurrentState);
        Assert.Equal(1, AnimatorState(player));
        // Scale x of 1 is the facing while moving left and -1 after the stick turns right, and the
        // non-zero z rotation is the waddle.
        Assert.Equal(1, player.sprite.transform.localScale.x);
        Assert.NotEqual(0, player.sprite.transform.localRotation.z);

        Host.SetAxis("Joy1_LA_X", 1);
        Host.Frames();
        Assert.Equal(-1, player.sprite.transform.localScale.x);
        Host.SetAxis("Joy1_LA_X", 0);
        Host.Frames();
        Assert.Equal(Player.state.Idle, player.CurrentState);
        Assert.Equal(0, AnimatorState(player));
        Assert.Equal(0, player.sprite.transform.localRotation.z);
    }

    [Fact]
    public void ChargingDrainsStaminaAndHitsOnlyPlayersWithinHalfAUnit()
    {
        StartGame(3);
        // Avatar 1 stands 0.3 units away, inside half a unit, and avatar 2 stands 0.6 away,
        // outside it.
        Avatar(1).transform.position = Avatar(0).transform.position + new Vector3(0.3f, 0, 0);
        Avatar(2).transform.position = Avatar(0).transform.position + new Vector3(-0.6f, 0, 0);
        Host.Press("Joy1_A");
        Host.Frames(60);
        Assert.Equal(Player.state.WindUp, Avatar(0).CurrentState);
        Assert.Equal(83, Avatar(0).Stamina);
        // After 121 held frames the charge fires without a release, and avatar 1 takes 12 while
        // avatar 2 takes none.
        Host.Frames(61);
        Assert.Equal(Player.state.Attack, Avatar(0).CurrentState);
        Assert.Equal(88, Avatar(1).Health);
        Assert.Equal(100, Avatar(2).Health);

        Host.Release("Joy1_A");
        Host.Frames(30);
        float rested = Avatar(0).Stamina;
        Host.Frames(60);
        // A rested avatar regains 3 stamina over 60 frames, one second.
        Assert.Equal(rested + 3, Avatar(0).Stamina, 3);
        Host.Press("Joy1_A");
        Host.Frames(90);
        Host.Release("Joy1_A");
        Host.Frames();
        // A 90-frame charge ended by the release hits for 11, taking 88 to 77.
        Assert.Equal(77, Avatar(1).Health);
        Assert.Equal(100, Avatar(2).Health);

        // A release fires even when the press left less stamina than the base cost.
        Host.Frames(25);
        Host.Press("Joy1_B");
        Host.Frames();
        // Damage taken while blocking comes out of stamina, as TakeDamageRules shows, so this
        // leaves about 15 stamina.
        Avatar(0).TakeDamage((int)Avatar(0).Stamina - 15);
        Host.Release("Joy1_B");
        Host.Frames(25);
        Tap("Joy1_A");
        Assert.Equal(Player.state.Attack, Avatar(0).CurrentState);
    }

    [Fact]
    public void TakeDamageRules()
    {
        StartGame(2);
        Player player = Avatar(0);
        Tap("Joy1_A");
        Assert.Equal(Player.state.Attack, player.CurrentState);
        // Damage during an attack leaves health untouched.
        player.TakeDamage(10);
        Assert.Equal(100, player.Health);

        Host.Frames(25);
        Host.Press("Joy1_B");
        Host.Frames();
        Assert.Equal(Player.state.Block, player.CurrentState);
        // A block takes the 30 out of stamina instead of health and turns into a dodge that ends
        // back at Idle after 25 frames.
        player.TakeDamage(30);
        Assert.Equal(Player.state.Dodge, player.CurrentState);
        Assert.Equal(60, (int)player.Stamina);
        Assert.Equal(100, player.Health);
        Assert.Equal(6, AnimatorState(player));
        Host.Frames(25);
        Assert.Equal(Player.state.Idle, player.CurrentState);

        Host.Release("Joy1_B");
        Host.Frames();
        Host.Press("Joy1_B");
        Host.Frames();
        // Stamina of about 60 cannot absorb 90, so it empties, the avatar is Hit and health takes
        // the remainder of roughly 29 to 30, landing between 70 and 71.
        player.TakeDamage(90);
        Assert.Equal(Player.state.Hit, player.CurrentState);
        Assert.Equal(0, player.Stamina);
        Assert.InRange(player.Health, 70, 71);

        Host.Release("Joy1_B");
        Host.Frames(25);
        player.TakeDamage(10);
        Host.Frames(5);
        // Health stops at 0 rather than going negative, and the avatar ends Dead.
        player.TakeDamage(200);
        Host.Frames(30);
        Assert.Equal(Player.state.Dead, player.CurrentState);
        Assert.Equal(0, player.Health);

        Host.Press("Joy2_B");
        Host.Frames();
        // Avatar 1 is blocking, yet 250 damage still kills it.
        Avatar(1).TakeDamage(250);
        Host.Frames(30);
        Assert.Equal(Player.state.Dead, Avatar(1).CurrentState);
        Assert.Equal(0, Avatar(1).Health);
    }

    [Fact]
    public void PanelBarsFollowHealthAndStaminaWithTheBackgroundTrailing()
    {
        StartGame(1);
        Avatar(0).TakeDamage(30);
        Host.Frames(20);
        // Thirty damage sets the fill to 0.7 at once, while the background is still above 0.75
        // after 20 frames and reaches 0.7 by frame 65.
        Assert.Equal(0.7f, Bar("health", "fill"), 3);
        Assert.True(Bar("health", "fillBG") > 0.75f);
        Host.Frames(45);
        Assert.Equal(0.7f, Bar("health", "fillBG"), 3);

        Tap("Joy1_A");
        Host.Frames(20);
        // One tap of A costs 10 stamina, shown as a 0.9 fill.
        Assert.Equal(0.9f, Bar("stamina", "fill"), 3);
    }

    [Fact]
    public void PanelBarsClampToZeroAndOneHundred()
    {
        Tap("Joy1_A");
        // Pad 1 has only joined on the menu here, yet its panel takes values outside 0 to 100 and
        // clamps them to scales of 0 and 1.
        GameData.instance.ActiveList[0].panel.setHealth(-20);
        GameData.instance.ActiveList[0].panel.setStamina(150);
        Host.Frames(60);
        Assert.Equal(0, Bar("health", "fill"));
        Assert.Equal(1, Bar("stamina", "fillBG"));
    }

    [Fact]
    public void GiveHealthIsCappedAtTheJobsMaximum()
    {
        StartGame(1);
        Avatar(0).TakeDamage(30);
        // 70 + 20 gives 90, and then 90 + 50 is capped at 100.
        Avatar(0).GiveHealth(20);
        Assert.Equal(90, Avatar(0).Health);
        Avatar(0).GiveHealth(50);
        Assert.Equal(100, Avatar(0).Health);
    }

    [Fact]
    public void FinishArenaRemovesTheArenaAndHidesTheAvatars()
    {
        StartGame(2);
        ArenaController.instance.FinishArena();
        Host.Frames();
        Assert.DoesNotContain(Host.roots, g => g.name == "lvl_Castle" || g.name == "Bounds");
        Assert.All(GameData.instance.ActiveList, p => Assert.False(p.playerAvatar.activeSelf));
    }
}
