/*
 * Defines an ApplicationException whose message is String.Format(format, args), and which keeps
 * the raw format, the arguments and a numeric error code that defaults to 9000.
 */
using System;

namespace Jalsato.Service.Eden {
    public class EdenException : ApplicationException 
    {
        public readonly Int32 ErrorCode = 9000;
        public readonly string Format;
        public readonly object[] Args;
        
        public EdenException(Int32 errorCode, string format, params object[] args)
            : base(String.Format(format, args)) 
        {
            this.ErrorCode = errorCode;
            this.Format = format;
            this.Args = args;
        }
        
        public EdenException(string format, params object[] args)
            : base(String.Format(format, args)) 
        {
            this.ErrorCode = 9000;
            this.Format = format;
            this.Args = args;
        }
        
        public override string ToString()
        {
            // For code 9001 the text reads "ErrorCode=9001 " followed by the base text: type name,
            // message and stack trace.
            return "ErrorCode=" + this.ErrorCode + " " + base.ToString();
        }
    }
}
