namespace ZENNOTIA
{
    // 木块部件类型: the values are the assembly steps (C, B1, B2, A1-A3, then D, A4, A5)
    public enum JTSPlaneType
    {
        None = 0,
        C = 1,
        B1 = 2,
        B2 = 3,
        A1 = 4,
        A2 = 5,
        A3 = 6,
        A4 = 7,
        A5 = 8,
        D = 9,
    }
}
