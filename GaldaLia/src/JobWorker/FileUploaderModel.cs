/*
 * Builds multipart HTTP requests that upload one local file together with chat message fields, and
 * exposes them as reactive streams. UploadFile returns a Flowable that first emits upload
 * percentages through CountingRequestBody and UploadProgressListener, then the server's response
 * text. UploadFileWithoutProgress returns a Single that emits only the response text. Both check
 * ApiTraceLogger.LicenseState and the stored access-token setting first. They then choose the
 * endpoint and the form fields from the page type: "Chat", "PageChat" or "GroupChat". The HTTP
 * call runs synchronously inside the subscribe callback, so the thread that subscribes is the one
 * that blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InAppBilling.InAppCore;
using Java.IO;
using ReactiveX;
using Single = ReactiveX.Single;
using Square.OkHttp3;
using GaldaLia.Classes.Global;
using MimeTypes;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
namespace GaldaLia.JobWorker
{
    /// <summary>
    /// Holds no state of its own, so one instance can serve many uploads; each call builds a fresh
    /// subscriber object that captures the arguments it needs.
    /// </summary>
    public class FileUploaderModel : FileUploaderContract.IModel
    {
        /// <summary>
        /// Media type string for multipart form bodies; CreatePartFromString uses the same literal
        /// rather than this constant.
        /// </summary>
        public const string MultipartFormData = "multipart/form-data";

        /// <summary>
        /// Wraps a file in an OkHttp body with the given media type, for example "image/jpeg"; the
        /// file is streamed when the request is written, not read here.
        /// </summary>
        private RequestBody CreateFromRate(File file, string parse)
        {
            var requestBody = RequestBody.Create(file, MediaType.Parse(parse));
            return requestBody;
        }

        /// <summary>
        /// Produces a plain text part typed as multipart/form-data; nothing else in the shown code
        /// calls it.
        /// </summary>
        public RequestBody CreatePartFromString(string descriptionString)
        {
            var requestBody = RequestBody.Create(descriptionString, MediaType.Parse("multipart/form-data"));
            return requestBody;
        }

        /// <summary>
        /// Builds the file part used by the no-progress path, so its body reports nothing while it
        /// is written.
        /// </summary>
        private MultipartBody.Part CreateFileForBackground(string selectedFilePath)
        {
            var fileBody = new File(selectedFilePath);
            // The extension is the text after the last '.', so "clip.final.mp4" gives "mp4". A
            // path with no dot passes the whole path to GetMimeType.
            var mimeType = MimeTypeMap.GetMimeType(selectedFilePath.Split('.').Last());
            var rateRequestBody = CreateFromRate(fileBody, mimeType);
            // The server receives the file under the form field "fileToUpload", with the file's
            // own name, such as "clip.final.mp4", as the part filename.
            return MultipartBody.Part.CreateFormData("fileToUpload", fileBody.Name, rateRequestBody);
        }

        /// <summary>
        /// Same form field and filename as the background variant, but the body is wrapped so that
        /// write progress reaches the given emitter.
        /// </summary>
        private MultipartBody.Part CreateFileForProgress(string selectedFilePath, IFlowableEmitter emitter)
        {
            var fileBody = new File(selectedFilePath);
            return MultipartBody.Part.CreateFormData("fileToUpload", fileBody.Name, CreateRequestBody(fileBody, emitter));
        }

        /// <summary>
        /// Finds the MIME type from the extension in file.Path, then wraps the plain file body in
        /// CountingRequestBody so each chunk written calls back into UploadProgressListener.
        /// </summary>
        private RequestBody CreateRequestBody(File file, IFlowableEmitter emitter)
        {
            var mimeType = MimeTypeMap.GetMimeType(file.Path.Split('.').Last());
            return new CountingRequestBody(CreateFromRate(file, mimeType), new UploadProgressListener(emitter));
        }

        /// <summary>
        /// Turns byte counts from CountingRequestBody into percentage values pushed onto the
        /// Flowable emitter shared with MessageUploadFlowable.Subscribe.
        /// </summary>
        private class UploadProgressListener : CountingRequestBody.ICountingRequestBodyListener
        {
            /// <summary>
            /// This is the same emitter that later receives the response string, so progress values
            /// and the final result travel on one stream.
            /// </summary>
            private readonly IFlowableEmitter Emitter1;
            public UploadProgressListener(IFlowableEmitter emitter)
            {
                try
                {
                    Emitter1 = emitter;
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 63032), ResourceStringDecoder.DecodeString("", 57919), 83);
                } 
            }

            /// <summary>
            /// Runs on the thread writing the request body, which is the thread that called
            /// Subscribe. Any exception from the emitter is logged, not rethrown, so the upload
            /// continues.
            /// </summary>
            public void OnRequestProgress(long bytesWritten, long contentLength)
            {
                try
                {
                    // Float arithmetic: 512 bytes written of 2048 gives 25.0, and the full length
                    // gives 100.0. A contentLength of zero gives NaN or Infinity instead of
                    // throwing.
                    var value = (100F * bytesWritten) / contentLength;
                    // The value is boxed as a float on the stream, so subscribers must tell these
                    // progress items apart from the Java.Lang.String result that follows.
                    Emitter1.OnNext(value);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62395), ResourceStringDecoder.DecodeString("", 61059), 96);
                } 
            }
        }

        /// <summary>
        /// Each subscription runs the whole upload again, because the request is built and executed
        /// inside Subscribe.
        /// </summary>
        public Flowable UploadFile(string typePage, string selectedFilePath, FileModel model)
        {
            // With the Latest strategy, a slow consumer sees only the newest progress value
            // instead of a queue of every chunk's percentage.
            return Flowable.Create(new MessageUploadFlowable(this, typePage, selectedFilePath, model), BackpressureStrategy.Latest);
        }

        /// <summary>
        /// Captures the uploader and message data so that the upload starts only when the Flowable
        /// is subscribed.
        /// </summary>
        private class MessageUploadFlowable : Java.Lang.Object, IFlowableOnSubscribe
        {
            private readonly FileUploaderModel Model;
            private readonly string SelectedFilePath;
            private readonly string TypePage;
            private readonly FileModel MessageModel;
            public MessageUploadFlowable(FileUploaderModel model, string typePage, string selectedFilePath, FileModel messageModel)
            {
                try
                {
                    Model = model;
                    TypePage = typePage;
                    SelectedFilePath = selectedFilePath;
                    MessageModel = messageModel;
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59932), ResourceStringDecoder.DecodeString("", 58394), 125);
                } 
            }

            /// <summary>
            /// Emits progress and then one response string through OnNext, or an error. When
            /// TypePage matches none of the three branches, no request is made and nothing is
            /// emitted.
            /// </summary>
            public void Subscribe(IFlowableEmitter emitter)
            {
                try
                {
                    // Fails the stream before any network work when the license state is invalid.
                    // The exception text comes from BinaryD applied to a resource string.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62515)));

                    // An empty or missing stored access-token setting also ends the stream through
                    // the catch block, without sending anything.
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60682)));

                    // Case-sensitive comparison, so "chat" or "groupchat" fall through every
                    // branch and emit nothing.
                    if (TypePage == "Chat")
                    {
                        // Mandatory fields for a direct chat. The "timestamp" entry holds the
                        // value GetToken returns for AccessTokenKey, and the IDs are taken from
                        // the model even when they are null.
                        var dicObj = new Dictionary<string, string>
                        {
                            {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                            {"user_id", MessageModel.UserId},
                            {"message_hash_id", MessageModel.MessageHashId}
                        };

                        // Each optional field is sent only when it is non-empty, so an empty
                        // string and null both leave the field out of the form.
                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        // product_id and story_id exist only in the direct "Chat" branch. The page
                        // and group branches never send them.
                        if (!string.IsNullOrEmpty(MessageModel.ProductId))
                            dicObj.Add("product_id", MessageModel.ProductId);

                        if (!string.IsNullOrEmpty(MessageModel.StoryId))
                            dicObj.Add("story_id", MessageModel.StoryId);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        // Coordinates are sent as a pair: with only one of lat or lng set, neither
                        // is added.
                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        // A new client is built per upload, with two-minute read and write limits
                        // so that large files do not hit the default timeouts.
                        OkHttpClient.Builder okHttpBuilder = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes);
                        OkHttpClient okHttpClient = okHttpBuilder.Build();

                        // The file part is added first and the text fields after it. The
                        // progress-counting body is created with the same emitter, so percentages
                        // start flowing once Execute writes the body.
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForProgress(SelectedFilePath, emitter));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        // The access token is appended directly to the endpoint string, so the
                        // endpoint value must end where the token belongs, for example with a
                        // query parameter ready for a value.
                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        // Execute blocks until the response arrives or a timeout fires. A network
                        // failure throws and reaches the catch block.
                        var response = okHttpClient.NewCall(request).Execute();
                        // IsSuccessful means a 2xx status. Any other status counts as a failure
                        // even when the body has content.
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            emitter.OnNext(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            // On a non-2xx status, the server's body text becomes the exception
                            // message passed to OnError.
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                    else if (TypePage == "PageChat")
                    {
                        // Page messages add type_chat "user" and page_id to the direct-chat
                        // fields, and post to SendPageMessage.
                        var dicObj = new Dictionary<string, string>
                        {
                            {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                            {"type_chat", "user"},
                            {"user_id", MessageModel.UserId},
                            {"page_id", MessageModel.PageId},
                            {"message_hash_id", MessageModel.MessageHashId}
                        };

                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        // Same two-minute client settings as the Chat branch, built in one
                        // expression.
                        OkHttpClient okHttpClient = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).Build();
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForProgress(SelectedFilePath, emitter));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        // Page uploads go to SendPageMessage, with the access token appended as in
                        // the other branches.
                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendPageMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        var response = okHttpClient.NewCall(request).Execute();
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            emitter.OnNext(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                    else if (TypePage == "GroupChat")
                    {
                        // Group messages send group_id in place of user_id and page_id. type_chat
                        // is still "user".
                        var dicObj = new Dictionary<string, string>
                        {
                            {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                            {"type_chat", "user"},
                            {"group_id", MessageModel.GroupId},
                            {"message_hash_id", MessageModel.MessageHashId}
                        };

                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        // Progress reporting for group uploads works the same way as in the other
                        // branches, through CreateFileForProgress with this emitter.
                        OkHttpClient okHttpClient = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).Build();
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForProgress(SelectedFilePath, emitter));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        // Group uploads post to SendGroupMessage; success and failure are handled
                        // as in the other branches.
                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendGroupMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        var response = okHttpClient.NewCall(request).Execute();
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            emitter.OnNext(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                }
                catch (Exception e)
                {
                    // TryOnError is used because the emitter may already be finished, for example
                    // after OnError on a non-2xx status or after the subscriber cancelled. In that
                    // case the error is dropped instead of thrown.
                    emitter.TryOnError(Java.Lang.Throwable.FromException(e));
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 61895), ResourceStringDecoder.DecodeString("", 59219), 355);
                } 
            }
        }

        /// <summary>
        /// Variant without progress: the Single completes once, with the response string or an
        /// error, and again performs the upload on every subscription.
        /// </summary>
        public Single UploadFileWithoutProgress(string typePage, string filePath, FileModel messageModel)
        {
            return Single.Create(new MessageUploadSingle(this, typePage, filePath, messageModel));
        }

        /// <summary>
        /// Holds the same captured arguments as MessageUploadFlowable, but builds its file part
        /// with CreateFileForBackground.
        /// </summary>
        private class MessageUploadSingle : Java.Lang.Object, ISingleOnSubscribe
        {
            private readonly FileUploaderModel Model;
            private readonly string SelectedFilePath;
            private readonly string TypePage;
            private readonly FileModel MessageModel;
            public MessageUploadSingle(FileUploaderModel model, string typePage, string selectedFilePath, FileModel messageModel)
            {
                try
                {
                    Model = model;
                    TypePage = typePage;
                    SelectedFilePath = selectedFilePath;
                    MessageModel = messageModel;
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60820), ResourceStringDecoder.DecodeString("", 60342), 420);
                } 
            }

            /// <summary>
            /// Mirrors the Flowable path: the same license and token checks and the same three
            /// branches with the same fields. The only differences are that no progress is reported
            /// and the result is delivered through OnSuccess.
            /// </summary>
            public void Subscribe(ISingleEmitter emitter)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58647)));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61228)));

                    // An unmatched TypePage leaves this Single with neither success nor error, so
                    // a subscriber waiting on it never receives a result.
                    if (TypePage == "Chat")
                    {
                        var dicObj = new Dictionary<string, string>
                    {
                        {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                        {"user_id", MessageModel.UserId},
                        {"message_hash_id", MessageModel.MessageHashId}
                    };

                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        // As in the progress path, only direct chat sends product_id and story_id.
                        if (!string.IsNullOrEmpty(MessageModel.ProductId))
                            dicObj.Add("product_id", MessageModel.ProductId);

                        if (!string.IsNullOrEmpty(MessageModel.StoryId))
                            dicObj.Add("story_id", MessageModel.StoryId);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        OkHttpClient.Builder okHttpBuilder = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes);
                        OkHttpClient okHttpClient = okHttpBuilder.Build();

                        // CreateFileForBackground uses the plain file body, so the upload writes
                        // with no progress callbacks.
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForBackground(SelectedFilePath));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        // The URL is built the same way as in the Flowable path: SendMessage
                        // followed by the access token.
                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        var response = okHttpClient.NewCall(request).Execute();
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            // OnSuccess ends the Single with the raw response text; parsing it is
                            // left to the subscriber.
                            emitter.OnSuccess(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                    else if (TypePage == "PageChat")
                    {
                        // Same field set as the Flowable PageChat branch, including type_chat
                        // "user" and page_id.
                        var dicObj = new Dictionary<string, string>
                    {
                        {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                        {"type_chat", "user"},
                        {"user_id", MessageModel.UserId},
                        {"page_id", MessageModel.PageId},
                        {"message_hash_id", MessageModel.MessageHashId}
                    };

                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        OkHttpClient.Builder okHttpBuilder = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes);
                        OkHttpClient okHttpClient = okHttpBuilder.Build();

                        // The plain file part again, followed by the text fields in the loop
                        // below.
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForBackground(SelectedFilePath));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        // Page messages post to SendPageMessage in this path too.
                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendPageMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        var response = okHttpClient.NewCall(request).Execute();
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            emitter.OnSuccess(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                    else if (TypePage == "GroupChat")
                    {
                        // Group fields match the Flowable GroupChat branch: group_id, type_chat
                        // "user" and the message hash.
                        var dicObj = new Dictionary<string, string>
                    {
                        {"timestamp", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                        {"type_chat", "user"},
                        {"group_id", MessageModel.GroupId},
                        {"message_hash_id", MessageModel.MessageHashId}
                    };

                        if (!string.IsNullOrEmpty(MessageModel.Text))
                            dicObj.Add("text", MessageModel.Text);

                        if (!string.IsNullOrEmpty(MessageModel.Contact))
                            dicObj.Add("contact", MessageModel.Contact);

                        if (!string.IsNullOrEmpty(MessageModel.ImageUrl))
                            dicObj.Add("image_url", MessageModel.ImageUrl);

                        if (!string.IsNullOrEmpty(MessageModel.StickerId))
                            dicObj.Add("sticker_id", MessageModel.StickerId);

                        if (!string.IsNullOrEmpty(MessageModel.GifUrl))
                            dicObj.Add("gif", MessageModel.GifUrl);

                        if (!string.IsNullOrEmpty(MessageModel.ReplyId))
                            dicObj.Add("reply_id", MessageModel.ReplyId);

                        if (!string.IsNullOrEmpty(MessageModel.Lat) && !string.IsNullOrEmpty(MessageModel.Lng))
                        {
                            dicObj.Add("lat", MessageModel.Lat);
                            dicObj.Add("lng", MessageModel.Lng);
                        }

                        OkHttpClient.Builder okHttpBuilder = new OkHttpClient.Builder().ReadTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes).WriteTimeout(2, Java.Util.Concurrent.TimeUnit.Minutes);
                        OkHttpClient okHttpClient = okHttpBuilder.Build();

                        // The plain file body means a large group upload gives no feedback until
                        // the response arrives or a timeout fires.
                        var multipartBody = new MultipartBody.Builder().SetType(MultipartBody.Form).AddPart(Model.CreateFileForBackground(SelectedFilePath));
                        foreach (var body in dicObj)
                            multipartBody.AddFormDataPart(body.Key, body.Value);

                        Request request = new Request.Builder().Url(InitializeBriteRio.ApiEndpoints.SendGroupMessage + Current.AccessToken).Post(multipartBody.Build()).Build();

                        var response = okHttpClient.NewCall(request).Execute();
                        if (response.IsSuccessful)
                        {
                            var responseData = response.Body().String();
                            // The Single succeeds only for a 2xx status; other statuses reach
                            // OnError in the else branch with the body text as the message.
                            emitter.OnSuccess(new Java.Lang.String(responseData));
                        }
                        else
                        {
                            var error = response.Body().String();
                            emitter.OnError(Java.Lang.Throwable.FromException(new Exception(error)));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Also covers exceptions thrown by Execute and by the license and token
                    // checks. TryOnError avoids throwing again when the Single has already
                    // finished.
                    emitter.TryOnError(Java.Lang.Throwable.FromException(e));
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60204), ResourceStringDecoder.DecodeString("", 58888), 664);
                } 
            }
        }
    }
}
