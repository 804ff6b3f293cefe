/*
 * Wraps an untyped ArrayList, which each new instance creates empty.
 */
using System.Collections;

public class Hero
{
    public ArrayList m_aData = new ArrayList();
    public void f_Save()
	{  

    }
    public void f_Read()
	{   

    }
}
