namespace MesWork
{
    /// <summary>
    /// PLC 变量分段（变量号首位）
    /// </summary>
    public enum EnumSectionType
    {
        质量数据 = 7
    }
}
