namespace DRASALOR.BaseSpace
{
    /// <summary>
    /// 磁场强度课程消息ID: buttons 3027-3029 of the operate panel; its controls reach MagneticStrengthController on the operate ids (switches 6073-6076, open/close 6071/6072, models 6078-6080, slider 6082).
    /// </summary>
    public enum UICmd : ushort
    {
        MstSetBtn1 = 3027,
        MstSetBtn2 = 3028,
        MstSetBtn3 = 3029,
        StartPSF = 6073,
        StartPHY = 6074,
        StartSDW = 6075,
        MSTRSetDefTrans = 6076,
        MSTRAdd1 = 6071,
        MSTRAdd2 = 6072,
        MsgChengeModel1 = 6078,
        MsgChengeModel2 = 6079,
        MsgChengeModel3 = 6080,
        MstRvSlider = 6082,
    }
}
