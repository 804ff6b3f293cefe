//BUFF作用方式 (BuffDT.iEffect)
public enum EM_ToolEffect
{
    PutToMe = 1,
}
