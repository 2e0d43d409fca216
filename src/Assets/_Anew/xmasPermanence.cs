// The Christmas tree's points, kept across runs in the BagData save.
public static class xmasPermanence
{
    public static int actualPoints;
}
