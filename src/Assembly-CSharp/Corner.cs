using System;

// A spawn corner of the combat grid.
[Serializable]
public class Corner
{
    public SpawnX X;
    public SpawnY Y;
}
