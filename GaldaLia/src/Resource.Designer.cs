#pragma warning disable 1591

namespace GaldaLia {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.1.99.45")]
    public class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public Resource() {
        }

        public class Attribute {
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Attribute() {
            }
        }

        public partial class String {
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private String() {
            }

            public const int Basic_Auth_Login_JsonNotvalid_ = 0x7f100000;

            public const int ErrorAPIKey = 0x7f100001;

            public const int InternetIsDisconnected = 0x7f100002;

            public const int Lbl_AddressInfo = 0x7f100003;

            public const int Lbl_CantSendRequests = 0x7f100004;

            public const int Lbl_CheckYourInternetConnection = 0x7f100005;

            public const int Lbl_Check_Your_Network_Connection = 0x7f100006;

            public const int Lbl_DeleteAddress = 0x7f100007;

            public const int Lbl_Error = 0x7f100008;

            public const int Lbl_Error_AccessToken = 0x7f100009;

            public const int Lbl_Error_Exception = 0x7f10000a;

            public const int Lbl_Feature_Disabled_by_AdminBefor = 0x7f10000b;

            public const int Lbl_No_Data_acess_token = 0x7f10000c;

            public const int Lbl_No_Internet = 0x7f10000d;

            public const int Lbl_No_Internet_Connection = 0x7f10000e;

            public const int Lbl_Please_Login = 0x7f10000f;

            public const int Lbl_Please_login_try_again = 0x7f100010;

            public const int Lbl_SecretEmpty = 0x7f100011;

            public const int Lbl_SomeThingWentWrong = 0x7f100012;

            public const int Lbl_Something_went_wrong = 0x7f100013;

            public const int Lbl_TryAgainLater = 0x7f100014;

            public const int Lbl_UpdateAddress = 0x7f100015;

            public const int Lbl_YouNeedAPIKey = 0x7f100016;

            public const int Lbl_payment_details = 0x7f100017;

            public const int Lbl_something_went_wrong = 0x7f100018;

            public const int NetworkOperationCanceled = 0x7f100019;

            public const int WfmError = 0x7f10001a;
        }
    }
}

#pragma warning restore 1591
