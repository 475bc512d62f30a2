namespace EasyPay.JsonModel
{
    /// <summary>
    /// Response wrapper for login and token login; data holds the user.
    /// </summary>
    public class LantanexWrapUserInfoJsonModel
    {
        public bool succ { get; set; }
        public LantanexUserInfoJsonModel data { get; set; }
    }
}
