/*
 * Pool record whose constructor stamps each new instance with an id from BaseAI.f_CreateKeyId.
 */
using UnityEngine;
using ccU3DEngine;

public class AIActivePoolDT : BasePoolDT
{
    public AIActivePoolDT()
    {
        iId = BaseAI.f_CreateKeyId();
    }
}
