/*
 * Tests SpriteAnimator and Shake on objects built here, using a Match only to run frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Builds an animation whose sprites are named after it plus their index, so Animation("once",
    /// 3) gives once0, once1 and once2.
    /// </summary>
    static SpriteAnimator.VeldetoAnimation Animation(string name, int frames) => new SpriteAnimator.VeldetoAnimation
    {
        name = name,
        frames = Enumerable.Range(0, frames).Select(i => new Sprite { name = name + i }).ToArray()
    };

    [Fact]
    public void SpriteAnimatorHangsOnTheLastFrameFollowsTheQueueSwapsInPlaceAndIgnoresUnknownNames()
    {
        var match = new Match();
        SpriteAnimator animator = new GameObject("Animated").AddComponent<SpriteAnimator>();
        animator.currentAnimation = "once";
        animator.animations = new[] { Animation("once", 3), Animation("next", 4) };
        // Start messages are sent only inside a frame, so this frame starts the new animator
        // before Play is called.
        match.Feed("1");

        animator.Play("once", false);
        match.Feed("10");
        Assert.True(animator.GetDidLoop());
        Assert.True(animator.GetIsPaused());
        // Played without looping, the animation stops on its last sprite, once2.
        Assert.Equal("once2", animator.GetCurrentFrameSprite().name);

        animator.Play("once", false);
        animator.QueueAnimation("next", true);
        match.Feed("7");
        Assert.Equal("next", animator.GetCurrentAnimation());
        Assert.False(animator.GetDidLoop());

        animator.Play("once");
        match.Feed("4");
        animator.Swap("next");
        Assert.Equal("next", animator.GetCurrentAnimation());
        // Swap changes the animation but keeps the frame index, here 2.
        Assert.Equal(2, animator.GetCurrentFrameIndex());

        // An unknown name leaves the current animation playing.
        animator.Play("nothing");
        match.Feed("1");
        Assert.Equal("next", animator.GetCurrentAnimation());
        Assert.StartsWith("next", animator.GetCurrentFrameSprite().name);
    }

    [Fact]
    public void WhatAddShakeGivesDiesDownToNothing()
    {
        var match = new Match();
        Shake shake = Match.Find<Shake>("Main Camera");
        shake.addShake(0.5f);
        match.Feed("3");
        Assert.NotEqual(Vector2.zero, shake.getShake2());

        match.Feed("50");
        Assert.Equal(Vector2.zero, shake.getShake2());
    }
}
