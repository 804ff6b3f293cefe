using ccU3DEngine;

public class BuffHarmDT
    {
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


       public BuffHarmDT Clone()
       {

           return (BuffHarmDT)this.MemberwiseClone();

       }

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
