/*
 * Signs a user in through an embedded web page for WeChat or Alipay, then trades the identifier
 * found in the redirect URL for account data from the payment server, storing a token locally for
 * later silent logins. UserLoginAsync shows a modal dialog via OpenLoginWeb; WebBrowser_Navigating
 * captures the matching redirect into redirectUrl and closes the dialog, and
 * GetUserInfoByRedirectURL reads the code or userId from its query before GetUserInfo posts it.
 * DefaultUserLoginAsync instead reuses the cached UserInfo or the stored token through
 * GetUserInfoByToken. Price lists and purchase QR codes come from POST requests judged by
 * IsResultOK. LoginType must be set before LoginURL, NavigationURLIsMatch or
 * GetUserInfoByRedirectURL run, since all three branch on it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace EasyPay
{
    public class NationUserAccount : BaseUserAccount
    {
        //在国内微信和支付宝应用需要审请，很麻烦.所以采取网页版的接口去实现
        protected LoginType LoginType;

        /// <summary>
        /// Called only from NavigationURLIsMatch, when an Alipay redirect matches, with a null
        /// handle and no buffer.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer,int dwBufferLength);

        /// <summary>
        /// Fills the configured format string with the app id and the fully percent-encoded
        /// redirect target; any type other than Wechat takes the Alipay branch.
        /// </summary>
        protected string LoginURL {
            get {
                if (LoginType == LoginType.Wechat)
                {
                    return string.Format(AccountConfig.WeChatLogin_WebURL, AccountConfig.WeChatLogin_WebURL_Arg_APPID, UrlEncode("https://www.payservice.example"));
                }
                else
                {
                    return string.Format(AccountConfig.ALILogin_WebURL, AccountConfig.ALILogin_WebURL_Arg_APPID, UrlEncode("https://pay.payservice.example/appPay/api/authorize/callback/alipay"));
                }
            }
        }

        #region 用户字段信息
        protected string userKey { get; set; }
        #endregion

        /// <summary>
        /// A new window is built for every login, while the single browser control below is reused
        /// and moved between windows.
        /// </summary>
        private System.Windows.Window window;
        private System.Windows.Controls.WebBrowser webBrowser;
        /// <summary>
        /// Stays null until a navigation matches; UserLoginAsync treats null as a cancelled login
        /// and clears it after use.
        /// </summary>
        private Uri redirectUrl = null;
        /// <summary>
        /// Holds the order number from the most recent GetPurchaseQRCode call, read by Purchase
        /// right after that call returns.
        /// </summary>
        private string OrderNo { get; set; }

        public string accessToken { get; set;}

        /// <summary>
        /// Timeout is in milliseconds, so every request waits at most 30 seconds.
        /// </summary>
        protected RestClient restClient = new RestClient() { Timeout = 30000 };
        public NationUserAccount() {
            // Makes a body that fails to deserialize count as a failed response, which IsResultOK
            // then rejects.
            restClient.FailOnDeserializationError = true;
            // Loads the token saved by SaveToken, so DefaultUserLoginAsync can log in without the
            // browser.
            accessToken = Tool.LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("token");
            webBrowser = new System.Windows.Controls.WebBrowser();
        }
        public override UserAccountType AccountType => UserAccountType.Nation;

        /// <summary>
        /// Adds appid, secret and code to the auth URL and reads openid into userKey; returns false
        /// when nothing could be deserialized.
        /// </summary>
        private bool GetWeChatUserKeyByCode(string code)
        {
            var req = new RestRequest(AddParamToURL(AccountConfig.WeChatLogin_AUTHURL,
                new KeyValuePair<string, string>("appid", AccountConfig.WeChatLogin_WebURL_Arg_APPID),
                new KeyValuePair<string, string>("secret", AccountConfig.WeChatLogin_AUTHURL_Arg_Secret),
                new KeyValuePair<string, string>("code", code)), Method.GET);
            // Forces the JSON deserializer whatever content type the server declares.
            req.OnBeforeDeserialization = resp => { resp.ContentType = "application/json"; };
            var loginModel = restClient.Get<JsonModel.WechatLoginJsonModel>(req).Data;
            if (loginModel == null)
            {
                return false;
            }
            userKey = loginModel.openid;
            return true;
        }

        /// <summary>
        /// OpenLoginWeb blocks in ShowDialog on the calling thread, so this must run on the UI
        /// thread; only the network exchange moves to Task.Run.
        /// </summary>
        public override Task<bool> UserLoginAsync()
        {
            LoginType = GetLoginType();
            CurrentLoginStatus = LoginStatus.Loading;
            OpenLoginWeb(LoginURL);
            // A null here means the dialog closed before any navigation matched.
            if (redirectUrl == null)
            {
                CurrentLoginStatus = LoginStatus.Fail;
                return Task.Run(() =>
                {
                    return false;
                });
            }
            return Task.Run(() => {
                var result = GetUserInfoByRedirectURL(redirectUrl);
                // Cleared so a later login cannot reuse this redirect.
                redirectUrl = null;
                if (result)
                {
                    CurrentLoginStatus = LoginStatus.Suc;
                    return result;
                }
                else
                {
                    CurrentLoginStatus = LoginStatus.Fail;
                    return result;
                }

            });
        }

        /// <summary>
        /// Posts the stored token; on success UserName becomes the server userId and ShowName the
        /// "falseName" value saved earlier by GetUserInfo. The token itself is not refreshed here.
        /// </summary>
        public bool GetUserInfoByToken() {
            var model = JsonModel.LantanexJsonModel.GetUserTokenLoginModel(this.accessToken);
            var req = new RestRequest("https://pay.payservice.example/appPay/api/user/info/tokenLogin", Method.POST).AddJsonBody(model);
            var response = restClient.Post<JsonModel.LantanexWrapUserInfoJsonModel>(req);
            if (IsResultOK(response))
            {
                var wrapModel = response.Data;
                var isVip = wrapModel.data.isR;
                var expiredDate = wrapModel.data.timeExpire;
                userKey = wrapModel.data.userId;
                User = new UserInfo
                {
                    ExpiredDate = expiredDate,
                    IsVIP = isVip,
                    UserName = userKey,
                    ShowName = GetFalseUserName()
                };
                SetUserCache();

                return true;
            }
            return false;
        }
        #region 微信和支付宝用户登录
        /// <summary>
        /// webbrower登录
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        //返回值 true  成功
        //返回值 false 用户取消
        private bool? OpenLoginWeb(string url) {
            window = new System.Windows.Window();
            window.Height = 560;
            window.Width = 480;
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // Removing before adding keeps exactly one subscription on the reused browser;
            // Navigating must be re-added because the handler drops it after a match.
            webBrowser.Navigating -= WebBrowser_Navigating;
            webBrowser.Navigating += WebBrowser_Navigating;
            webBrowser.Navigated -= WebBrowser_Navigated;
            webBrowser.Navigated += WebBrowser_Navigated;
            // A WPF element can have only one parent, so the browser is detached from the previous
            // login window before joining this one.
            if (webBrowser.Parent is System.Windows.Window previous) previous.Content = null;
            window.Content = webBrowser;
            webBrowser.Navigate(url);
            // Returns true when the navigation handler set DialogResult, and false when the user
            // closed the window.
            return window.ShowDialog();
        }
        private void WebBrowser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            //当跳到我们设置的网址时就记录此url并关闭窗口
            if (NavigationURLIsMatch(e.Uri))
            {
                redirectUrl = e.Uri;
                // Setting DialogResult closes the dialog, so only the first match closes it, and
                // unsubscribing stops later redirects from overwriting redirectUrl.
                if (window.DialogResult == null)
                {
                    window.DialogResult = true;
                    webBrowser.Navigating -= WebBrowser_Navigating;
                }
            }
        }
        /// <summary>
        /// Encodes every UTF-8 byte, letters included, as '%' plus lowercase hex from
        /// Convert.ToString, e.g. 'h' (0x68) becomes "%68".
        /// </summary>
        private string UrlEncode(string str)
        {
            var sb = new StringBuilder();
            var byStr = System.Text.Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < byStr.Length; i++)
            {
                sb.Append(@"%" + Convert.ToString(byStr[i], 16));
            }
            return (sb.ToString());
        }
        /// <summary>
        /// WeChat matches any URL containing the site root; Alipay also needs AbsolutePath "/", so
        /// the callback page itself does not match, only a later redirect to the root.
        /// </summary>
        private bool NavigationURLIsMatch(Uri url) {
            if (LoginType == LoginType.Wechat)
            {
                return url.OriginalString.Contains("https://www.payservice.example");
            }
            else
            {
                var result= url.OriginalString.Contains("https://pay.payservice.example") && url.AbsolutePath == "/";
                if (result) {
                    InternetSetOption(IntPtr.Zero, 42, IntPtr.Zero, 0);
                }
                return result;
            }
        }

        /// <summary>
        /// Values are not encoded, and each pair is prefixed with '&amp;', so the base URL must
        /// already carry a query: "x?a=1" with (b, 2) gives "x?a=1&amp;b=2".
        /// </summary>
        protected string AddParamToURL(string URL, params KeyValuePair<string, string>[] keyValues)
        {
            var strBuilder = new StringBuilder();
            foreach (var keyValue in keyValues)
            {
                strBuilder.Append("&" + keyValue.Key + "=" + keyValue.Value);
            }
            return URL + strBuilder.ToString();
        }

        /// <summary>
        /// Runs after every navigation so each newly loaded page also has script error dialogs
        /// suppressed.
        /// </summary>
        private void WebBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            SuppressScriptErrors(webBrowser, true);
        }

        /// <summary>
        /// Reads the WPF control's private COM browser field by reflection and sets its Silent
        /// property; returns quietly when the field or COM object is absent, such as before the
        /// first navigation.
        /// </summary>
        public static void SuppressScriptErrors(System.Windows.Controls.WebBrowser browser, bool silent)
        {
            FieldInfo fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;

            object objComWebBrowser = fiComWebBrowser.GetValue(browser);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { silent });
        }
        #endregion

        /// <summary>
        /// A response passes only with status 200, no exception and non-null Data; if the response
        /// type T has a "succ" property, its value's text must also parse as true, so succ=false
        /// gives false.
        /// </summary>
        private bool IsResultOK<T>(IRestResponse<T> restResponse) {
            //我们内部的返回值中有succ这个字段表明服务器是否返回成功，有些只要返回成功状态码可就只能约定名字了， 返回一个属性名为succ属性，表明我们自己已经约定过返回状态
            if (restResponse.StatusCode == System.Net.HttpStatusCode.OK && restResponse.ErrorException == null && restResponse.Data != null)
            {
                var resultProperty = typeof(T).GetProperty("succ");
                if (resultProperty != null)
                {
                    bool succBoolean;
                    if (bool.TryParse(resultProperty.GetValue(restResponse.Data).ToString(), out succBoolean) && succBoolean)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取所有权限
        /// </summary>
        /// <returns></returns>
        public override Task<bool> GetAllPrivilegeItem()
        {
            // Built as a cold task and started explicitly; the status changes happen on the worker
            // thread.
            var task = new Task<bool>(() =>
            {
                CurrentLPrivilegeStatus = PrivilegeStatus.Loading;
                var model = JsonModel.LantanexJsonModel.GetPriceItemModel();
                var req = new RestRequest("https://pay.payservice.example/appPay/api/pay/price/getPrice", Method.POST).AddJsonBody(model);
                var response = restClient.Post<JsonModel.LantanexWrapPrivilegeJsonModel>(req);
                if (IsResultOK(response))
                {
                    var wrapModel = response.Data;
                    Privileges = wrapModel.data.Select(v =>
                    {
                        return new PrivilegeItem
                        {
                            Key = v.functionId,
                            Price = v.buyCount == 13 ? $"{v.price + 10}" : v.price.ToString(),
                            DigitalPrice = v.price,
                            Title = v.subject,
                            VIPType = v.buyCount
                        };
                    }).OrderBy(v => v).ToArray();

                    CurrentLPrivilegeStatus = PrivilegeStatus.Suc;
                    return true;
                }
                else
                {
                    CurrentLPrivilegeStatus = PrivilegeStatus.Fail;
                    return false;
                }
            });
            task.Start();
            return task;
        }
        public override Task<PayResult> Purchase(PrivilegeItem privilegeItem)
        {
            // The pay method comes from GetPayType and is chosen separately from the login type.
            var payType = GetPayType();
            return Purchase(privilegeItem, payType);
        }
        private Task<PayResult> Purchase(PrivilegeItem privilegeItem, LoginType payType)
        {
            return Task.Run(() =>
            {
                var result = GetPurchaseQRCode(privilegeItem, payType);
                // GetPurchaseQRCode returns an empty string on any failure, which becomes an
                // unsuccessful PayResult.
                if (string.IsNullOrEmpty(result)) {
                    return new PayResult
                    {
                        IsSuccess = false,
                        UserAccountType = AccountType
                    };
                }
                else
                {
                    // The QR content travels back as SuccessMessage, paired with the order number
                    // just recorded.
                    return new PayResult
                    {
                        IsSuccess = true,
                        UserAccountType = AccountType,
                        SuccessMessage = result,
                        PurchaseOrder = OrderNo
                    };
                }
            });
        }

        /// <summary>
        /// Blank values are ignored so a response without a token cannot wipe the stored one; a
        /// non-blank value is written to the store on every call.
        /// </summary>
        protected void SaveToken(string value) {
            if (!string.IsNullOrWhiteSpace(value))
            {
                if (value != accessToken) {
                    accessToken = value;
                }
                Tool.LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("token", value);
            }
        }

        /// <summary>
        /// On success UserName is set from userKey (the WeChat openid or Alipay userId), while the
        /// server userId becomes ShowName and is saved as "falseName" for token logins.
        /// </summary>
        protected bool GetUserInfo(JsonModel.LantanexJsonModel lantanexJsonModel)
        {
            var req = new RestRequest("https://pay.payservice.example/appPay/api/user/info/threePartiesLogin", Method.POST).AddJsonBody(lantanexJsonModel);
            var response = restClient.Post<JsonModel.LantanexWrapUserInfoJsonModel>(req);
            if (IsResultOK(response))
            {
                var wrapModel = response.Data;
                var userID = wrapModel.data.userId;
                var isVip = wrapModel.data.isR;
                var expiredDate = wrapModel.data.timeExpire;
                SaveToken(wrapModel.data.accessToken);
                SaveFalseUserName(wrapModel.data.userId);
                User = new UserInfo
                {
                    ExpiredDate = expiredDate,
                    IsVIP = isVip,
                    UserName = userKey,
                    ShowName = userID
                };
                SetUserCache();
                /* --- 通过事件通知统计服务可以获取到用户Vip信息了 --- */
                NetPowAnalysisUnite.NetPowAnalysisManager.NotifyVipChanged(isVip);
                return true;
            }
            else {
                return false;
            }
        }

        private string GetFalseUserName()
        {
            return EasyPay.Tool.LocalDataFactory.GetLocalDataByCurrentEnv().GetValue("falseName");
        }

        private void SaveFalseUserName(string falseUserName)
        {
            EasyPay.Tool.LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("falseName", falseUserName);
        }

        /// <summary>
        /// Needs User to be set, since the order is built from User.UserName, so a login must come
        /// first.
        /// </summary>
        protected string GetPurchaseQRCode(PrivilegeItem privilegeItem, LoginType userAccountType) {
            var model = JsonModel.LantanexJsonModel.GetPayQRCodeModel(User.UserName, privilegeItem.DigitalPrice.ToString(), privilegeItem.Title + "-" + AccountConfig.Lantanex_ChannelName, privilegeItem.VIPType.Value);
            string apiUrl = null;

            var directoryInfo = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The first timestamp is the creation time of Config.xml under the user's Documents
            // folder in AlarmClockData, or the app base directory's creation time when that file
            // is missing.
            var alarmClockFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "AlarmClockData", "Config.xml");
            string fileInfo1 = "";
            string fileInfo2 = "";
            if (System.IO.File.Exists(alarmClockFilePath))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(alarmClockFilePath);
                fileInfo1 = new DateTimeOffset(file.CreationTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            else 
            {
                fileInfo1 = new DateTimeOffset(directoryInfo.CreationTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            // The second timestamp is the base directory's last write time; both use "yyyy-MM-dd
            // HH:mm:ss" and are joined with "-".
            fileInfo2 = new DateTimeOffset(directoryInfo.LastWriteTime).ToString("yyyy-MM-dd HH:mm:ss");
            // The joined timestamps go in attach for WeChat orders and in body for Alipay orders,
            // and the endpoint is chosen by the same test.
            if (userAccountType == LoginType.Wechat)
            {
                model.attach = fileInfo1 + "-" + fileInfo2;
                apiUrl = "https://pay.payservice.example/appPay/api/weixin/order/getQrCode";
            }
            else
            {
                model.body = fileInfo1 + "-" + fileInfo2;
                apiUrl = "https://pay.payservice.example/appPay/api/alipay/order/getQrCode";
            }
            var req = new RestRequest(apiUrl, Method.POST).AddJsonBody(model);
            var response = restClient.Post<JsonModel.LantanexWrapPurchaseJsonModel>(req);
            if (IsResultOK(response))
            {
                // WeChat's order number comes from the typed field outTradeId, Alipay's from
                // data.out_trade_no in the raw JSON content.
                if (userAccountType == LoginType.Wechat)
                {
                    OrderNo = response.Data.data.outTradeId;
                }
                else
                {
                    var s=JObject.Parse(response.Content);
                    this.OrderNo = s["data"]["out_trade_no"].ToString();
                }
                // code_url is returned when present, otherwise qr_code.
                if (response.Data.data.code_url == null)
                {
                    return response.Data.data.qr_code;
                }
                else
                {
                    return response.Data.data.code_url;
                }
            }
            else {
                
                return string.Empty;
            }
        }

        /// <summary>
        /// 一定要Http开头否则获取不到
        /// </summary>
        /// <returns></returns>
        protected bool GetUserInfoByRedirectURL(Uri URL) {
            if (LoginType == LoginType.Wechat)
            {
                var code = Get3rdUserPrimaryKeyValueByName(URL, "code");
                if (code != null && GetWeChatUserKeyByCode(code))
                {
                    var model = JsonModel.LantanexJsonModel.GetWechatUserInfoModel(userKey);
                    return GetUserInfo(model);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                userKey= Get3rdUserPrimaryKeyValueByName(URL, "userId");
                if (userKey != null)
                {
                    var model = JsonModel.LantanexJsonModel.GetALIUserInfoModel(userKey);
                    return GetUserInfo(model);
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Strips '?', splits on '&amp;' and takes the first pair with exactly one '=' whose name
        /// matches case-insensitively; the value is returned undecoded. For
        /// "?code=ab12&amp;state=x" and "CODE" it gives "ab12", "a=b=c" is skipped, and "code="
        /// gives an empty string, not null.
        /// </summary>
        protected string Get3rdUserPrimaryKeyValueByName(Uri URL, string primaryKeyName) {
            var result = URL.Query.Replace("?", "")
                .Split('&')
                .FirstOrDefault(v =>
                {
                    if (!string.IsNullOrWhiteSpace(v))
                    {
                        var array = v.Split('=');
                        if (array.Length == 2)
                        {
                            if (array[0].Equals(primaryKeyName, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                });
            if (result == null)
            {
                return null;
            }
            return result.Split('=')[1];
        }
        /// <summary>
        /// Clears the stored token, "falseName" and cached UserInfo plus the in-memory user; it
        /// always reports true and leaves the login status at Fail.
        /// </summary>
        public override bool UserLogoutAsync()
        {
            accessToken = null;
            Tool.LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("token", ""); 
            Tool.LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("falseName", "");

            Tool.LocalDataFactory.GetLocalDataByCurrentEnv().SetValue("UserInfo", null);
            userKey = null;
            User = null;
            CurrentLoginStatus = LoginStatus.Fail;
            return true;
        }

        /// <summary>
        /// A cached user updated under 15 days ago is reused when useCache is true: 10 days old is
        /// used, 20 days old falls through to the token. Without a token, or if the token login
        /// fails, the status ends at Fail.
        /// </summary>
        public override Task<bool> DefaultUserLoginAsync(bool useCache = true)
        {
            var userInfo = GetUserCache();

            if (userInfo != null && ((DateTime.Now- userInfo.UpdateDate).TotalDays < 15) && useCache)
            {
                User = userInfo;
                return Task.Run(() => {
                    CurrentLoginStatus = LoginStatus.Suc;
                    return true; 
                });
            }
            else {
                return Task.Run(() =>
                {
                    CurrentLoginStatus = LoginStatus.Loading;
                    if (!string.IsNullOrWhiteSpace(accessToken))
                    {
                        var result = GetUserInfoByToken();
                        if (result)
                        {
                            CurrentLoginStatus = LoginStatus.Suc;
                            return result;
                        }
                    }
                    CurrentLoginStatus = LoginStatus.Fail;
                    return false;
                });
            }
        }
    }
}
