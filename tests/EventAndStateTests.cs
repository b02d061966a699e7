/*
 * Checks three shared mechanisms: EventManager dispatch (order of listeners, removal before and
 * during a trigger, listeners on destroyed objects), the GlobalEventsTrigger helpers that reach
 * the boss bar, the player health event and the sound channels, and the state switching of
 * BaseBullet, whose during-callback runs once per engine step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventAndStateTests
{
    // A listener on a scene object, as the game's components listen.
    class GoldWatcher : MonoBehaviour
    {
        public int calls;

        public void OnGoldChange(OnGoldChange e)
        {
            calls++;
        }
    }

    #region Event manager

    [Fact]
    public void ListenersOfTheEventTypeAreReachedInTheOrderAdded()
    {
        Game.Fresh();
        var calls = new List<string>();
        // Each listener logs its name with changeAmounts; the ruby listener is on another event
        // type and is not reached.
        Action<OnGoldChange> first = e => calls.Add("first " + e.changeAmounts);
        Action<OnGoldChange> second = e => calls.Add("second " + e.changeAmounts);
        Action<OnRubyChange> ruby = e => calls.Add("ruby");
        EventManager.Instance.AddListener(first);
        EventManager.Instance.AddListener(second);
        EventManager.Instance.AddListener(ruby);

        EventManager.Instance.TriggerEvent(new OnGoldChange { changeAmounts = 5 });
        // Removing them after the trigger keeps these delegates out of later triggers.
        EventManager.Instance.RemoveListener(first);
        EventManager.Instance.RemoveListener(second);
        EventManager.Instance.RemoveListener(ruby);

        Assert.Equal(new[] { "first 5", "second 5" }, calls);
    }

    [Fact]
    public void ARemovedListenerIsNotReached()
    {
        Game.Fresh();
        int calls = 0;
        Action<OnGoldChange> listener = e => calls++;
        EventManager.Instance.AddListener(listener);
        EventManager.Instance.RemoveListener(listener);

        EventManager.Instance.TriggerEvent(new OnGoldChange());

        Assert.Equal(0, calls);
    }

    [Fact]
    public void AListenerRemovedDuringATriggerIsSkippedAndTheRestAreStillReached()
    {
        Game.Fresh();
        var calls = new List<string>();
        Action<OnGoldChange> second = e => calls.Add("second");
        Action<OnGoldChange> third = e => calls.Add("third");
        Action<OnGoldChange> first = null;
        first = e =>
        {
            calls.Add("first");
            // First removes itself and second while the trigger is running: second is skipped at
            // once, third is still reached, and the next trigger reaches only third.
            EventManager.Instance.RemoveListener(first);
            EventManager.Instance.RemoveListener(second);
        };
        EventManager.Instance.AddListener(first);
        EventManager.Instance.AddListener(second);
        EventManager.Instance.AddListener(third);

        EventManager.Instance.TriggerEvent(new OnGoldChange());
        EventManager.Instance.TriggerEvent(new OnGoldChange());
        EventManager.Instance.RemoveListener(third);

        Assert.Equal(new[] { "first", "third", "third" }, calls);
    }

    [Fact]
    public void AListenerWhoseObjectWasDestroyedIsNoLongerReached()
    {
        Game.Fresh();
        GoldWatcher watcher = new GameObject("Watcher").AddComponent<GoldWatcher>();
        EventManager.Instance.AddListener<OnGoldChange>(watcher.OnGoldChange);
        MoneySystem.Instance.AddGolds(1);

        // Destroy takes effect at the end of the frame, so a step runs before the second AddGolds;
        // the listener was never removed, yet only the first change reaches it.
        UnityEngine.Object.Destroy(watcher.gameObject);
        EngineLoop.Step(1f / 60f);
        MoneySystem.Instance.AddGolds(1);

        Assert.Equal(1, watcher.calls);
    }

    #endregion

    #region Global triggers

    [Fact]
    public void BossHealthChangeFillsTheBossHealthBar()
    {
        Game.Fresh();
        UIBossHealthBar bar = new GameObject("BossHealthBar", typeof(CanvasGroup)).AddComponent<UIBossHealthBar>();
        bar.healthBarImage = new GameObject("Fill").AddComponent<Image>();

        // 50 of a maximum of 200 fills a quarter of the bar.
        GlobalEventsTrigger.TriggerEventBossHealthChange(200f, 50f);

        Assert.Equal(0.25f, bar.healthBarImage.fillAmount);
    }

    [Fact]
    public void PlayerHealthChangeCarriesMaxCurrentAndChange()
    {
        Game.Fresh();
        OnPlayerHealthChange seen = null;
        Action<OnPlayerHealthChange> listener = e => seen = e;
        EventManager.Instance.AddListener(listener);

        // All three values are expected to arrive unchanged, the negative change included.
        GlobalEventsTrigger.TriggerEventOnPlayerHealthChange(100f, 70f, -30f);
        EventManager.Instance.RemoveListener(listener);

        Assert.Equal(100f, seen.maxHealth);
        Assert.Equal(70f, seen.currentHealth);
        Assert.Equal(-30f, seen.changeValue);
    }

    [Fact]
    public void VolumeTriggersMuteOnlyTheirOwnChannel()
    {
        Game.Fresh();
        AudioSource[] sources = SoundManager.Instance.GetComponentsInChildren<AudioSource>();
        // The first AudioSource in the hierarchy is taken as music, the second as effects.
        AudioSource music = sources[0], effects = sources[1];

        // A music volume of 0 mutes music alone; a later sound volume of 0.5 sets the effects
        // volume and leaves music muted.
        GlobalEventsTrigger.OnMusicVolumeChangedTrigger(0f);
        Assert.True(music.mute);
        Assert.False(effects.mute);

        GlobalEventsTrigger.OnSoundVolumeChangedTrigger(0.5f);
        Assert.Equal(0.5f, effects.volume);
        Assert.True(music.mute);
    }

    #endregion

    #region State machine

    // A bullet is the game's plainest state machine: it runs whatever state it is switched to.
    static BaseBullet Machine()
    {
        BaseBullet machine = new GameObject("Bullet").AddComponent<BaseBullet>();
        // The step runs the bullet's start-up before any state is switched.
        EngineLoop.Step(1f / 60f);
        return machine;
    }

    static BaseState State(string id, List<string> log)
    {
        // Each callback logs its phase with the state id.
        return new BaseState(id)
        {
            OnEnterState = () => log.Add("enter " + id),
            OnDuringState = () => log.Add("during " + id),
            OnExitState = () => log.Add("exit " + id)
        };
    }

    [Fact]
    public void SwitchingStateExitsTheOldOneThenEntersTheNewOne()
    {
        Game.Fresh();
        BaseBullet machine = Machine();
        var log = new List<string>();
        BaseState idle = State("idle", log), moving = State("moving", log);

        machine.SwitchState(idle);
        machine.SwitchState(moving);
        // Switching to the current state again logs nothing.
        machine.SwitchState(moving);

        Assert.Equal(new[] { "enter idle", "exit idle", "enter moving" }, log);
    }

    [Fact]
    public void OnlyTheCurrentStateRunsEachFrame()
    {
        Game.Fresh();
        BaseBullet machine = Machine();
        var log = new List<string>();
        BaseState idle = State("idle", log), moving = State("moving", log);

        machine.SwitchState(idle);
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        machine.SwitchState(moving);
        // Each step runs only the current state's during-callback once; the switch itself logs
        // exit then enter but no during.
        EngineLoop.Step(1f / 60f);

        Assert.Equal(new[] { "enter idle", "during idle", "during idle", "exit idle", "enter moving", "during moving" }, log);
    }

    #endregion
}
