/*
 * Connects a file-upload view to its model through ReactiveX. A selection call checks the path,
 * starts the model's upload stream on the computation scheduler and delivers the results on the
 * Android main thread. Each emission reaches a small consumer whose text tag decides which view
 * method receives it. The latest subscription is kept so that Cancel can stop it, and every step
 * catches and logs exceptions instead of passing them to the caller.
 */
using System;
using Android.Text;
using ReactiveX;
using ReactiveX.Android;
using ReactiveX.Android.Schedulers;
using ReactiveX.Disposables;
using ReactiveX.Functions;
using ReactiveX.Schedulers;

namespace GaldaLia.JobWorker
{
    public class FileUploaderPresenter : FileUploaderContract.IPresenter
    {
        private readonly FileUploaderContract.IModel Model;
        private readonly FileUploaderContract.IView View;
        /// <summary>
        /// Holds only the most recent upload subscription. Each selection call replaces it, so
        /// Cancel stops only that one.
        /// </summary>
        private ReactiveX.Disposables.IDisposable Subscriber;

        /// <summary>
        /// Only stores the view and the model; any exception from these assignments is logged, not
        /// thrown.
        /// </summary>
        public FileUploaderPresenter(FileUploaderContract.IView view, FileUploaderContract.IModel model)
        {
            try
            {
                View = view;
                Model = model;
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "FileUploaderPresenter", "FileUploaderPresenter", 28);
            }
        }

        #region Upload

        public void OnFileSelected(string typePage, string selectedFilePath, FileModel messageModel)
        {
            try
            {
                // TextUtils.IsEmpty is true for null as well as for a zero-length path, so both
                // cases report an error to the view and start no upload.
                if (TextUtils.IsEmpty(selectedFilePath))
                {
                    View.ShowErrorMessage("Please select a file");
                    return;
                }

                // The upload runs on the computation scheduler while both consumers run on the
                // main thread, where view calls are allowed. The first consumer receives each item
                // and the second receives the error.
                Subscriber = Model.UploadFile(typePage, selectedFilePath, messageModel)
                    .SubscribeOn(Schedulers.Computation()).ObserveOn(AndroidSchedulers.MainThread()).Subscribe(new UploadConsumer(this, "Progress"), new UploadConsumer(this, "Error"));
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "FileUploaderPresenter", "OnFileSelected", 48);
            }
        }

        public void OnFileSelectedWithoutShowProgress(string typePage, string selectedFilePath, FileModel messageModel)
        {
            try
            {
                if (TextUtils.IsEmpty(selectedFilePath))
                {
                    View.ShowErrorMessage("Please select a file");
                    return;
                }

                // Same flow, but the model's stream carries no progress items, so the consumer
                // tagged Success treats every item as the finished result.
                Subscriber = Model.UploadFileWithoutProgress(typePage, selectedFilePath, messageModel)
                    .SubscribeOn(Schedulers.Computation()).ObserveOn(AndroidSchedulers.MainThread()).Subscribe(new UploadConsumer(this, "Success"), new UploadConsumer(this, "Error"));
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "FileUploaderPresenter", "OnFileSelectedWithoutShowProgress", 68);
            }
        }
        #endregion

        #region Subscribe   
        /// <summary>
        /// Bridges a ReactiveX callback to the presenter. The Type tag, compared by exact text,
        /// picks the branch in Accept, and an unknown tag makes Accept do nothing.
        /// </summary>
        private class UploadConsumer : Java.Lang.Object, IConsumer
        {
            private readonly FileUploaderPresenter Presenter;

            private readonly string Type;

            public UploadConsumer(FileUploaderPresenter presenter, string type)
            {
                try
                {
                    Presenter = presenter;
                    Type = type;
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "UploadConsumer", "UploadConsumer", 101);
                }
            }

            public void Accept(Java.Lang.Object value)
            {
                try
                {
                    // On the progress stream the runtime type tells items apart: a Java Float is a
                    // percentage for UploadProgress, and a Java String is the result text of the
                    // completed upload.
                    if (Type == "Progress")
                    {
                        var t = value.GetType();
                        if (t == typeof(Java.Lang.Float))
                        {
                            Console.WriteLine("Progress >>>>>>>>>>>>> " + ((int)value) + " %");
                            Presenter.View.UploadProgress((int)value);
                        }
                        else if (t == typeof(Java.Lang.String))
                        {
                            Presenter.View.UploadCompleted(value.ToString());
                        }
                    }
                    else if (Type == "Error")
                    {
                        // The error is shown to the user as its ToString text.
                        Presenter.View.ShowErrorMessage(value.ToString());
                    }
                    else if (Type == "Success")
                    {
                        Presenter.View.UploadCompleted(value.ToString());
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "UploadConsumer", "Accept", 133);
                }
            }
        }

        /// <summary>
        /// Action that reports completion to the view with an empty result string.
        /// </summary>
        private class CompletionAction : Java.Lang.Object, IAction
        {
            private readonly FileUploaderPresenter Presenter;

            public CompletionAction(FileUploaderPresenter presenter)
            {
                Presenter = presenter;
            }

            public void Run()
            {
                try
                {
                    Presenter.View.UploadCompleted("");
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "CompletionAction", "Run", 156);
                }
            }
        }
        #endregion

        /// <summary>
        /// Does nothing when no upload has started or when the subscription is already disposed.
        /// Otherwise, disposing it stops further items from reaching the consumers.
        /// </summary>
        public void Cancel()
        {
            try
            {
                if (Subscriber != null)
                {
                    if (!Subscriber.IsDisposed)
                    {
                        Subscriber.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "FileUploaderPresenter", "Cancel", 83);
            }
        }
    }
}
