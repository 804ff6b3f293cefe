/*
 * Holds one harm entry of a buff. The constants name the harm type ids that Id is compared
 * against. f_Save parses one ";"-separated segment into Id and up to three data strings and keeps
 * the full split in aData. Clone is shallow.
 */
using ccU3DEngine;

public class BuffHarmDT
    {
        //效果类型 Buff脚本 SpellDamage 每段的第1项 (Id)
        public const int const_HarmType_AttackHp = 1;
        public const int const_HarmType_AttackHp_2 = 2;
        public const int const_HarmType_OpTypeDou = 3;
        public const int const_HarmType_AttackFP = 4;
        public const int const_HarmType_OpTypeDouHp = 5;
        public const int const_HarmType_Recover = 6;
        public const int const_HarmType_IncureHpByHealth = 7;
        public const int const_HarmType_IncureHpByHealth_Base = 8;
        public const int const_HarmType_Health = 10;
        public const int const_HarmType_Move = 11;
        public const int const_HarmType_XX_MoveSpeed = 12;
        public const int const_HarmType_RebornNowLive = 13;
        public const int const_HarmType_XX_MoveSpeedPoint = 14;
        public const int const_HarmType_NoMove = 15;
        public const int const_HarmType_NoMagic = 16;
        public const int const_HarmType_NoMagic2 = 17;
        public const int const_HarmType_XX_BrithTime = 18;
        public const int const_HarmType_XX_BrithTime_1 = 19;
        public const int const_HarmType_Hp_InRang_First = 20;
        public const int const_HarmType_Hp_InRang_Only = 21;
        public const int const_HarmType_Hp_InRang_Every = 22;
        public const int const_HarmType_XX_FailOdds = 28;
        public const int const_HarmType_XX_Magic2CDTime = 31;
        public const int const_HarmType_XX_Magic2CDTime_0 = 32;
        public const int const_HarmType_Ghost = 34;
        public const int const_HarmType_Instant_Death = 35;
        public const int const_HarmType_Many_Death = 37;
        public const int const_HarmType_SetHpRand = 42;
        public const int const_HarmType_Dispel_2 = 43;
        public const int const_HarmType_RemoveHP4Hp = 44;
        public const int const_HarmType_MaxHp_ReCalc = 45;
        public int Id;
        public string strData1;
        public string strData2;
        public string strData3;

        //用来避免 重复应用到目标身上
        public bool bUse = false;

        //用来避免 被消除后还能使用
        public bool bUnUse = false;
        
        public string[] aData = null;

        //技能所属的角色
       public RoleControl m_RoleControl;


       /// <summary>
       /// MemberwiseClone shares the aData array and m_RoleControl with the source. Only value
       /// fields, such as the bUse and bUnUse flags, are independent.
       /// </summary>
       public BuffHarmDT Clone()
       {

           return (BuffHarmDT)this.MemberwiseClone();

       }

       /// <summary>
       /// The first field is parsed as Id. Fields 2 to 4 fill strData1 to strData3 only when
       /// present, so missing ones keep their previous values (null on a new object), and fields
       /// past the fourth are kept only in aData. For example, "4;0.5;10" gives Id 4, strData1
       /// "0.5" and strData2 "10", and leaves strData3 unchanged.
       /// </summary>
       public void f_Save(string ppSQL)
       {

           aData = ccMath.f_String2ArrayString(ppSQL, ";");

           this.Id = ccMath.atoi(aData[0]);

           if (aData.Length >= 4)
           {
               this.strData3 = aData[3];
           }

           if (aData.Length >= 3)
           {
               this.strData2 = aData[2];
           }

           if (aData.Length >= 2)
           {
               this.strData1 = aData[1];
           }


       }

    }
