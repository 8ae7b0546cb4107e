/*
 * Tests of enemy behaviour, doors, prisoners, the police car and the fight animator, written with
 * xUnit. Each test starts a level with StartLevel, may move objects with Place, then drives the
 * level with command scripts passed to Play: "touch A B", "wait seconds" and "send Object Method".
 * It then checks positions, components, the text in output and the static GameConstants counters.
 * Two tests write those counters directly to set up a level that has nearly reached its goal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    static EnemyAI Enemy(string name) => Get<EnemyAI>(name);

    // Degrees that a door has swung about its hinge.
    static double Swing(string door, float hingeX) => Math.Round(Math.Atan2(At(door).y, At(door).x - hingeX) * 180 / Math.PI);

    /// <summary>
    /// The PlayerAttack message goes first. The baton test shows that a RightHand touch without it
    /// leaves health at 100.
    /// </summary>
    static void Hit(string enemy, int times)
    {
        Play("send HUD PlayerAttack");
        for (int i = 0; i < times; i++) Play("touch " + enemy + " RightHand");
    }

    [Fact]
    public void DoorsSlideOnceSwingFullyForEnemiesBitByBitForThePlayerOrOnlyClick()
    {
        StartLevel(0, 0);
        Play("touch Player CellDoor\nwait 0.2\ntouch Player CellDoor\nwait 0.2");
        // The second touch leaves CellDoor at x 8.5 and its collider stays off, so the door slides
        // only once.
        Assert.Equal(8.5, At("CellDoor").x, 2);
        Assert.False(Get<BoxCollider>("CellDoor").enabled);
        Play("touch Player Door\ntouch Player Door");
        // Two touches by the player turn Door 20 degrees about its hinge at x 3. Two touches by
        // the guard then bring it to 95.
        Assert.Equal(20, Swing("Door", 3));
        Play("touch PoliceGuard Door\ntouch PoliceGuard Door");
        Assert.Equal(95, Swing("Door", 3));
        Assert.Contains("Sounds plays LOCKED_DOOR", output.ToString());
        Play("touch Player LockedDoor");
        // A touch leaves LockedDoor at 0 degrees about its hinge at x -3; only the opening clip is
        // played.
        Assert.Equal(0, Swing("LockedDoor", -3));
        Assert.Contains("Sounds plays CLIP_OPENING", output.ToString());
    }

    [Fact]
    public void IdlersPoseAndTheGuardPatrolsBetweenWaypointsWaitingAtEach()
    {
        StartLevel(0, 1);
        Assert.True(Get<Animation>("Police2").IsPlaying("Talking"));
        Assert.True(Get<Animation>("Inmate3").IsPlaying("hip_hop_dancing"));
        Play("wait 2.9");
        // After 2.9 seconds the guard is at x -6. Two seconds later it has moved on past -5, and
        // after nine more it is within 1.3 of WayPoint2.
        Assert.Equal(-6, At("PoliceGuard").x, 1);
        Play("wait 2");
        Assert.True(At("PoliceGuard").x > -5);
        Play("wait 9");
        Assert.True(Vector3.Distance(At("PoliceGuard"), At("WayPoint2")) < 1.3f);
    }

    [Fact]
    public void EnemyChasesAPlayerInRangeAndGivesUpBeyondOneAndAHalfTimesIt()
    {
        StartLevel(0, 0);
        Place("Player", -6, 3.5f);
        Play("wait 1");
        Assert.True(Enemy("PoliceGuard").isStartTracking);
        Assert.True(Vector3.Distance(At("PoliceGuard"), At("Player")) < 1.3f);
        // Moving the player away is enough: within 0.1 s the guard drops tracking and is
        // patrolling again.
        Place("Player", -6, -5);
        Play("wait 0.1");
        Assert.False(Enemy("PoliceGuard").isStartTracking);
        Assert.True(Enemy("PoliceGuard").isPatrolling);

        StartLevel(0, 1);
        Place("Player", 20, 18);
        Play("wait 0.5");
        Assert.True(Enemy("Police2").isStartTracking);
        Place("Player", 20, 12);
        Play("wait 0.1");
        Assert.False(Enemy("Police2").isStartTracking);
        Place("Player", 0, -5);
        Play("wait 8");
        // Eight seconds after losing the player, Police2 is back at z 12 and playing Idle.
        Assert.Equal(12, At("Police2").z, 1);
        Assert.True(Get<Animation>("Police2").IsPlaying("Idle"));
    }

    [Fact]
    public void InmateLeavesTheCellOnceItsDoorOpensAndKeepsAfterThePlayer()
    {
        StartLevel(0, 0);
        Play("wait 2");
        // While the cell door is shut, the Inmate stays at x 9; once the door opens it moves below
        // x 8 within a second.
        Assert.Equal(9, At("Inmate").x, 1);
        Play("touch Player CellDoor\nwait 1");
        Assert.True(At("Inmate").x < 8);
        Hit("Inmate", 1);
        Play("wait 0.1");
        Assert.True(Get<Animation>("Inmate").IsPlaying("Player_GotHit"));
        Play("wait 5");
        Assert.True(Enemy("Inmate").isReached);
        Assert.True(Vector3.Distance(At("Inmate"), At("Player")) < 1.1f);
    }

    [Fact]
    public void EnemyInReachAttacksOnItsTimerAndItsHitHurtsThePlayer()
    {
        StartLevel(0, 0);
        Place("Player", -6, 3.5f);
        Play("wait 0.5\ntouch PoliceGuard Player");
        // A touch at 0.5 s takes no health, so the enemy's attack timer has not yet run out.
        Assert.Equal(100, Get<PlayerController>("Player").currentHealth);
        Play("wait 3.1");
        Assert.True(Enemy("PoliceGuard").isHitting);
        Play("touch PoliceGuard Player");
        // Once the enemy is hitting, one touch takes 20, so health goes from 100 to 80.
        Assert.Equal(80, Get<PlayerController>("Player").currentHealth);
    }

    [Fact]
    public void EnemyChasesAPrisonerThatComesInRangeUntilItIsGone()
    {
        StartLevel(0, 3);
        Place("Prisoner1", -6, 2);
        Play("touch PoliceGuard Prisoner1\nwait 1");
        Assert.True(At("PoliceGuard").z < 5);
        Play("touch Prisoner1 ExitPoint\nwait 14");
        Assert.True(Vector3.Distance(At("PoliceGuard"), At("WayPoint2")) < 1.3f);
    }

    [Fact]
    public void WeaponHitsHurtShowTheProfileAndKillTheGuardWhoDropsHisBaton()
    {
        StartLevel(0, 0);
        Play("touch PoliceGuard RightHand");
        Assert.Equal(100, Enemy("PoliceGuard").currentHealth);
        Hit("PoliceGuard", 1);
        Assert.Equal(90, Enemy("PoliceGuard").currentHealth);
        // One hit takes 10, so 100 becomes 90, and the slider under EnemyProfile shows the same
        // value. Nine more hits take the last 90 and kill the guard.
        Assert.Equal(90, GameObject.Find("EnemyProfile").transform.GetChild(1).GetComponent<Slider>().value);
        Play("wait 5.1");
        Assert.False(Shown("EnemyProfile"));
        Hit("PoliceGuard", 9);
        Assert.True(Enemy("PoliceGuard").isDied);
        Assert.Equal(1, GameConstants.EnemyPoliceDiedCounter);
        Assert.Contains(Get<Animation>("PoliceGuard").playingClip, new[] { "Death_3", "Death_4", "Death_5", "Indy_Death" });
        Assert.False(Shown("GuardBaton"));
        // After the death the guard's Rigidbody is kinematic, and the second child of ExtraWeapons
        // is active.
        Play("wait 1.3\ntouch Player 1\nwait 0.6");
        Assert.True(Get<Rigidbody>("PoliceGuard").isKinematic);
        Assert.True(GameObject.Find("ExtraWeapons").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void KillsCountOncePerEnemyApartByKindAndStopAtTheGoal()
    {
        StartLevel(0, 0); // 2 kills
        Enemy("PoliceGuard").GotHit(100, true);
        Enemy("PoliceGuard").GotHit(100, true);
        // The second fatal hit on an already dead guard adds no second kill.
        Assert.Equal(1, GameConstants.EnemyPoliceDiedCounter);
        Assert.Equal(0, Enemy("PoliceGuard").currentHealth);
        GameConstants.EnemyPrisonerDiedCounter = 1;
        Enemy("Inmate").GotHit(100, false);
        // One police kill plus the prisoner counter set to 1 already make the level's 2. The
        // Inmate still dies, but the prisoner counter stays at 1.
        Assert.Equal(1, GameConstants.EnemyPrisonerDiedCounter);
        Assert.True(Enemy("Inmate").isDied);
    }

    [Fact]
    public void PrisonerReachingTheExitCountsUpToTheGoalAndIsRemoved()
    {
        StartLevel(0, 3); // 4 releases
        Play("touch Prisoner1 ExitPoint\nwait 0.1");
        Assert.Equal(1, GameConstants.PrisonerSuccessfullyEscaped);
        Assert.False(Shown("Prisoner1"));
        // With 4 releases needed, one escape leaves the counter text at 4 - 1 = 3.
        Assert.Equal("3", GameObject.Find("ReleaseCounter").transform.GetChild(0).GetComponent<Text>().text);
        GameConstants.PrisonerSuccessfullyEscaped = 4;
        Play("touch Prisoner2 ExitPoint\nwait 0.1");
        // At the goal of 4 a further escape is not counted, yet the prisoner is still removed.
        Assert.Equal(4, GameConstants.PrisonerSuccessfullyEscaped);
        Assert.False(Shown("Prisoner2"));
    }

    [Fact]
    public void BloodEffectRemovesItselfAfterItsTime()
    {
        StartLevel(0, 0);
        Play("send HUD PlayerGotHit\nwait 1.9");
        Assert.True(Shown("BloodEffect(Clone)"));
        Play("wait 0.2");
        // The effect is still shown at 1.9 s and gone by 2.1 s, so its lifetime lies between the
        // two.
        Assert.False(Shown("BloodEffect(Clone)"));
    }

    [Fact]
    public void PoliceCarBacksOffSixUnitsAfterHittingThePlayerThenChasesAgain()
    {
        StartLevel(0, 0);
        Play("wait 2\ntouch PoliceCar Player\nwait 1.5");
        float z = At("PoliceCar").z;
        Assert.False(Get<navMeshAgentController>("PoliceCar").enabled);
        Play("wait 5");
        // With its agent off, the car backs 6 units along z over the 5 seconds. It then turns its
        // agent back on and closes in again.
        Assert.Equal(z - 6, At("PoliceCar").z, 1);
        Assert.True(Get<navMeshAgentController>("PoliceCar").enabled);
        Play("wait 1");
        Assert.True(At("PoliceCar").z > z - 5);
    }

    [Fact]
    public void FightEventsSetAndClearTheAnimatorFlags()
    {
        StartLevel(0, 0);
        Animator animator = Get<Animator>("FightPair");
        Play("send FightPair CriminalhitPunch\nsend FightPair CriminalhitKick");
        Assert.True(animator.GetBool("HitPunch") && animator.GetBool("HitKick"));
        animator.SetBool("CDamage", true);
        animator.SetBool("PDamage", true);
        Play("send FightPair CriminalpunchAnimationComplete\nsend FightPair CriminalKickAnimationComplete");
        Play("send FightPair CriminalDamageAnimationComplete\nsend FightPair policeDamageAnimationComplete");
        // CDamage and PDamage, set directly on the animator, are cleared by the completion
        // messages along with HitPunch and HitKick.
        Assert.Empty(animator.flagsSet);
    }
}
