// Tutorial steps shown one after another; the index is past the last step once the chain is done.
[System.Serializable]
public class TutChain
{
    public BaseTut[] tuts;

    public int CurrentTutIndex { get; set; }

    public bool hasTuts {
        get {
            return tuts != null && tuts.Length > 0;
        }
    }

    public bool IsLastTut {
        get {
            return !hasTuts || CurrentTutIndex >= tuts.Length;
        }
    }

    public BaseTut GetCurrentTut()
    {
        if (IsLastTut)
        {
            return null;
        }
        return tuts[CurrentTutIndex];
    }
}
