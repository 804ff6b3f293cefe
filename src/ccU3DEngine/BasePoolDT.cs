/*
 * Base record type whose virtual 64-bit iId lets subclasses supply their own key; ccBasePool
 * matches and sorts records by it.
 */
namespace ccU3DEngine
{
    // ccBasePool 里的一条记录: 以 iId 为键, 另有五个整数槽给子类的属性用
    public class BasePoolDT
    {
        protected long _iId;
        protected int _iData1;
        protected int _iData2;
        protected int _iData3;
        protected int _iData4;
        protected int _iData5;

        public virtual long iId
        {
            get { return _iId; }
            set { _iId = value; }
        }
    }
}
