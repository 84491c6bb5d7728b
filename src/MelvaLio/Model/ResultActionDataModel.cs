/*
 * Two result holders for operations: ResultActionDataModel<T> carries a success flag, an error
 * code and a payload, and ResultActionModel carries the same without a payload but with a settable
 * message. In both, setting ErrorCode to a positive value looks up the localized message through
 * LocalizationBll; a code of 0 or below leaves the previous message untouched.
 */
using MelvaLio.Bll;
namespace MelvaLio.Model
{
    public class ResultActionDataModel<T>
    {
        /// <summary>
        /// Both types start as failed; callers set IsSuccess themselves on success.
        /// </summary>
        public ResultActionDataModel()
        {
           IsSuccess = false;
        }
        public ResultActionDataModel(int errorCode)
        {
            IsSuccess = false;
            ErrorCode = errorCode;
            GetErrorMsg();
        }
        /// <summary>
        /// 操作结果数据模型
        /// </summary>
        public T ResultData { get; set; }

        /// <summary>
        /// 是否操作成功
        /// </summary>
        public bool IsSuccess { get; set; }
      
         /// <summary>
        /// 错误码msg
        /// </summary>
        public string ErrorMsg { get; private set; }

         private int errorCode;
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return errorCode;
            }
            set
            {
                errorCode = value;
                GetErrorMsg();
            }
        }

        private void GetErrorMsg()
        {
            // A code of 0 or below keeps whatever ErrorMsg already held.
            if (ErrorCode > 0)
            {
                ErrorMsg = LocalizationBll.Instance.GetContentByCode(ErrorCode);
            }
        }

        /// <summary>
        /// Plain public field, independent of ErrorCode and ErrorMsg.
        /// </summary>
        public string LogMsg;
    }

    public class ResultActionModel
    {
        string errorMsg = null;
        int errorCode = 0;
        /// <summary>
        /// 错误码msg仅仅用于记录错误日志
        /// </summary>
        public string LogMsg;

        public ResultActionModel()
        {
            this.IsSuccess = false;
        }
        public ResultActionModel(int errorCode)
        {
            IsSuccess = false;
            ErrorCode = errorCode;
            GetErrorMsg();
        }

        /// <summary>
        /// 是否操作成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 错误码msg
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                // Only an empty string is replaced by the fixed fallback text; a null message, as
                // on a fresh object, comes back as null.
                if (errorMsg == string.Empty)
                {
                    return "系统异常";
                }
                return errorMsg;
            }
            private set
            {
                errorMsg = value;
            }
        }
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            get
            {
                return errorCode;
            }
            set
            {
                errorCode = value;
                GetErrorMsg();
            }
        }
        /// <summary>
        /// 根据错误代码获取错误信息
        /// </summary>
        private void GetErrorMsg()
        {
            if (ErrorCode > 0)
            {
                errorMsg = LocalizationBll.Instance.GetContentByCode(ErrorCode);
            }
        }
        /// <summary>
        /// 设置错误信息
        /// </summary>
        /// <param name="msg"></param>
        public void SetErrorMsg(string msg)
        {
            // Order matters: a later positive ErrorCode assignment replaces this message with the
            // localized one.
            errorMsg = msg;
        }
    }
}
