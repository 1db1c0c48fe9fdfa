// Project class (ixvatixGenerator, missing from the first commit): the coroutine that clicks the thumbnail at an index once it is loaded.
using System;
using System.Collections;

public sealed class ClickFirstThumbnailIterator : IEnumerator
{
    private int state;
    private object current;
    private IEnumerator steps;
    public LocalGallery owner;
    public int index;

    public ClickFirstThumbnailIterator(int state)
    {
        this.state = state;
    }

    public object Current
    {
        get { return current; }
    }

    public bool MoveNext()
    {
        if (steps == null)
        {
            steps = owner.ClickThumbnailAtIndex(index);
        }
        if (state >= 0 && steps.MoveNext())
        {
            current = steps.Current;
            return true;
        }
        state = -1;
        current = null;
        return false;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }
}
