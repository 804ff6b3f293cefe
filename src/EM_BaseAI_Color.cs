//地图上角色的阵营颜色: 白色中立(只跟人物玩家战斗), 蓝色友军; 值就是对应的 UserId
public enum EM_BaseAI_Color
{
    WHITE = (int)EM_Role_UserId.SwitzerlandUserId,
    BLUE = (int)EM_Role_UserId.FriendNpcUserId,
}
