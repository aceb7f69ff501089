/*
 * Writes trace output for exceptions and failed requests, and holds the process-wide license flags
 * that the request code checks. LogException and the two Send methods catch their own errors and
 * print them to the console, so logging never fails a caller; LogException also runs
 * ValidateLicense. ValidateLicense compares a value stored in the app's private shared preferences
 * with LicenseKeys.Ps, and on any mismatch it clears the flags and keys and throws. LicenseState
 * is static, so one reset holds for every later request.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using GaldaLia;

internal class ApiTraceLogger {
    public int RequestCount { get; set; }

    /// <summary>
    /// When these are omitted, the caller attributes fill in the calling member, file and line;
    /// LoadGroupsAsync and LoadFundingAsync pass all three themselves.
    /// </summary>
    internal static void LogException(Exception exception, [CallerMemberName] string callerName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0) {
        try {
            // The trace is skipped only when the message contains both fixed strings; if either
            // one is missing, all six lines are written.
            if (!exception.Message.Contains(ResourceStringDecoder.DecodeString("\t(\v$B\a\u001c+N7\n/'O196011\f\u0002w", 60396)) || !exception.Message.Contains(ResourceStringDecoder.DecodeString("\n00\u000f\a5\u00101LFJ116\u0011:R1.95951Ey", 58577))) {
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("\u001f\t\u000f+\u001c2\u0001F\u001e\u0007\u0011\u0006\0249\u001870\u001255251", 60551));
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("\u0012\u0004162716Z\u001f16011s", 62065) + exception.Message + ResourceStringDecoder.DecodeString("^D\u0010\u000065203~594850\u00002\\N\0064m", 62031) + exception.StackTrace);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("\u0012&4510J\u00019K\tA\r<2191\0012", 59176) + callerName);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("]\u00180<6.\u001eB\u0004;!!5F6652n1.Yy", 62809) + filePath);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("\u001d\u00174>.52<M\u0001/\u000f96\"\b\0", 57934) + lineNumber.ToString());
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("<<9\u001e2\u001e3(181 ,Z50!47\u001c1/1\u00181)If", 58278));
            }

            // Runs whether or not anything was written; if the check fails, its exception lands in
            // the catch below, so the flags are reset but nothing is thrown.
            ValidateLicense();
        }
        catch (Exception e) {
            Console.WriteLine(e);
        }
    }

    public static async Task SendMultipartAsync(MultipartFormDataContent content, string label, [CallerMemberName] string callerName = "") {
        try {
            // Nothing is written unless SetApisReportMode is on.
            if (InitializeWoWonder.SetApisReportMode) {
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("24675,\u001f\f3+97E\u0011:)7786B64\u0011%&50", 63085));
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("Y\u009b(+1..;9/<2>J832}\u00186\u00814799\u0011187", 62238) + callerName);

                var response = await content.ReadAsStringAsync();
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("?P<rf\\\u0086sjm}\\q}w", 62711) + response);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("+M\u007f1uq\u0080v{~p\u0013\u007f1z", 60877) + label);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("2$'&6m\u0004:07\u001707*&2(\u001e01+!CIB", 60469));
            }
        }
        catch (Exception e) {
            Console.WriteLine(e);
        }
    }

    /// <summary>
    /// RequestFunction passes the answer's JSON as label and its own label as callerName.
    /// </summary>
    public static async Task SendFormUrlEncodedAsync(FormUrlEncodedContent content, string label, [CallerMemberName] string callerName = "") {
        try {
            if (InitializeWoWonder.SetApisReportMode) {
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("-)f}>+@*\u0007<*6d;6f\u00145\u000e791\u0012BGF", 61932));
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("79?.*\u001097z{|}s~p\u0018<qcw*s~|b", 61778) + callerName);

                var response = await content.ReadAsStringAsync();
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("<U6q,.{x{{\u0001788\u0018+/w\u0007^J]YI", 57830) + response);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("2'jj1q\u007fs.r0_,c\00111('}bv", 57923) + label);
                System.Diagnostics.Trace.WriteLine(ResourceStringDecoder.DecodeString("78&\f\u0002!$+\0749\u0014;$\u001c07495rh", 61020));
            }
        }
        catch (Exception e) {
            Console.WriteLine(e);
        }
    }

    internal static void ValidateLicense() {
        // The file name and the key are the same decoded value; a missing file or entry gives an
        // empty string, which fails the check below.
        var dataUser = Application.Context.GetSharedPreferences(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("'=\u001b(1", 61689)), FileCreationMode.Private)?.GetString(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("'=\u001b(1", 61689)), "") ?? "";

        // Passes only when the stored value is non-empty, contains the second decoded string and
        // equals LicenseKeys.Ps exactly; an empty Ps fails even when a value is stored.
        if (string.IsNullOrEmpty(dataUser) || !dataUser.Contains(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("\u001fG9/G:\rp1p1", 61955))) || string.IsNullOrEmpty(InAppBilling.InAppCore.LicenseKeys.Ps) || InAppBilling.InAppCore.LicenseKeys.Ps != dataUser) {
            // With IsValid false, RequestFunction and the response parsers throw before reading,
            // and AppTools.CheckInternetConnection reports false.
            LicenseState.IsValid = false;
            LicenseState.LicenseKey = "";
            InAppBilling.InAppCore.LicenseKeys.AccessTokenKey = "";
            InAppBilling.InAppCore.LicenseKeys.Ps = "";

            throw new ArgumentNullException(ResourceStringDecoder.DecodeString("2'&(7>\u00139,  .z,49~ @8,ync\u007fv", 57797));
        }
    }

    /// <summary>
    /// IsLoggedIn is another name for IsValid, so setting one sets both.
    /// </summary>
    internal class LicenseState {
        internal static bool IsValid;
        internal static bool IsLoggedIn { get => IsValid; set => IsValid = value; }
        internal static string LicenseKey;
    }
}
