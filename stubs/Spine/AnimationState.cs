// Stand-in for the Spine runtime: Animation, AnimationState and TrackEntry of a blank skeleton (not the real library).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        // stand-in only: the blank skeleton has every animation, each of this length in seconds
        internal const float PlaceholderLength = 1f;

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float delay;

        public event AnimationState.TrackEntryDelegate Start, End, Complete;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        public float AnimationEnd { get; set; }

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<Action> queue = new List<Action>();
        bool draining;

        public event TrackEntryDelegate Start, End, Complete;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                Drain();
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            if (delay <= 0f)
            {
                float duration = last.AnimationEnd;
                if (last.Loop) delay += duration * (1 + (int)(last.TrackTime / duration));
                else delay += Math.Max(duration, last.TrackTime);
            }
            entry.delay = delay;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                if (tracks[i] == null) continue;
                QueueEnd(tracks[i]);
                tracks[i] = null;
            }
            Drain();
        }

        // advances the tracks by the frame's time; called by the skeleton components on the frame loop
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float last = current.TrackTime;
                current.TrackTime += delta * current.TimeScale;
                float end = current.AnimationEnd;
                if (end > 0f && (current.Loop ? (int)(current.TrackTime / end) > (int)(last / end) : last < end && current.TrackTime >= end))
                {
                    QueueComplete(current);
                }
                TrackEntry next = current.next;
                if (next != null && current.TrackTime >= next.delay)
                {
                    next.TrackTime = (current.TrackTime - next.delay) * next.TimeScale;
                    SetCurrent(i, next);
                }
            }
            Drain();
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            // Spine throws ArgumentException when its skeleton data lacks the animation name; here
            // no name is checked, so any name plays.
            var animation = new Animation(animationName, Animation.PlaceholderLength);
            return new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, AnimationEnd = animation.Duration };
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            if (tracks[index] != null) QueueEnd(tracks[index]);
            tracks[index] = entry;
            QueueStart(entry);
        }

        void QueueEnd(TrackEntry entry)
        {
            queue.Add(() =>
            {
                entry.OnEnd();
                if (End != null) End(entry);
            });
        }

        void QueueStart(TrackEntry entry)
        {
            queue.Add(() =>
            {
                entry.OnStart();
                if (Start != null) Start(entry);
            });
        }

        void QueueComplete(TrackEntry entry)
        {
            queue.Add(() =>
            {
                entry.OnComplete();
                if (Complete != null) Complete(entry);
            });
        }

        void Drain()
        {
            if (draining) return;
            draining = true;
            try
            {
                while (queue.Count > 0)
                {
                    Action a = queue[0];
                    queue.RemoveAt(0);
                    a();
                }
            }
            finally
            {
                draining = false;
            }
        }
    }
}
