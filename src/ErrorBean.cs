namespace AssemblyCSharp
{
    /// <summary>
    /// A failed request of the toy app: its code and message.
    /// </summary>
    public class ErrorBean
    {
        public int errorCode;
        public string errMsg;

        public ErrorBean(int errorCode, string errMsg)
        {
            this.errorCode = errorCode;
            this.errMsg = errMsg;
        }
    }
}
