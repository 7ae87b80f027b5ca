/// <summary>
/// One shared constant: the comma used to split the fields of a data row.
/// </summary>
public static class GlobalDefine
{
    public static readonly char Data_Little_Symbol = ',';//数据行的字段分隔符
}
