using System;

// Something the player does that a tutorial teaches; it reports the tut type once the player has done it.
public interface ITutLearner
{
    Action<ITutLearner, TUT_TYPE> OnLearningCompleted { get; set; }
}
