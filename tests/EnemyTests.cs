/*
 * Spawns the enemy from the start node's second next node at x = 3 in a two-player game, then
 * checks its targeting, hit timing and death against the avatars' health.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    readonly Enemy enemy;

    public EnemyTests()
    {
        StartGame(2);
        mapNode mine = UI_Map.instance.MapStartNode.GetComponent<mapNode>().nextNodes[1];
        enemy = Object.Instantiate(mine.myEvent.EnemyPrefab).GetComponent<Enemy>();
        enemy.transform.position = new Vector3(3, 0, 0);
        enemy.SetInitialTarget();
    }

    [Fact]
    public void WalksToTheNearestPlayerHitsItThenWaitsOutItsCooldown()
    {
        Host.Frames(30);
        Assert.True(enemy.transform.position.x < 3);
        Host.Frames(60);
        // Only avatar 1 loses 5, so the enemy went for it as the nearer player.
        Assert.Equal(95, Avatar(1).Health);
        Assert.Equal(100, Avatar(0).Health);
        Host.Frames(60);
        Assert.Equal(95, Avatar(1).Health);
        // Still 95 at frame 150 but 90 at frame 220, so the second hit waits out the cooldown.
        Host.Frames(70);
        Assert.Equal(90, Avatar(1).Health);

        enemy.TakeDamage(enemy.Data.Health);
        Host.Frames(200);
        Assert.True(enemy.IsDead);
        Assert.Equal(90, Avatar(1).Health);
    }

    [Fact]
    public void TakesTheNearestLivingPlayerWhenItsTargetDies()
    {
        // Leaves avatar 1 at 5 health, one enemy hit from death, so the enemy must turn to avatar
        // 0.
        Avatar(1).TakeDamage(95);
        Host.Frames(300);
        Assert.Equal(Player.state.Dead, Avatar(1).CurrentState);
        Assert.True(Avatar(0).Health < 100);
    }

    [Fact]
    public void IsDeadAtHealthZero()
    {
        enemy.TakeDamage(60);
        Assert.False(enemy.IsDead);
        enemy.TakeDamage(60);
        Assert.True(enemy.IsDead);
        Assert.Equal(0, enemy.Data.Health);
    }
}
