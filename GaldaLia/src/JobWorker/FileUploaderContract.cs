/*
 * Defines the view, presenter and model roles for file uploading: the presenter takes a selected
 * file with a page type and FileModel, the model returns a ReactiveX Flowable or Single, and the
 * view receives progress, completion JSON or an error message.
 */
using System;
using ReactiveX;
using Single = ReactiveX.Single;

namespace GaldaLia.JobWorker
{
    public static class FileUploaderContract
    {
        public interface IView
        {
            void ShowErrorMessage(string message);

            void UploadCompleted(string json);

            void UploadProgress(int progress);
        }

        public interface IPresenter
        {
            void OnFileSelected(string typePage, string selectedFile, FileModel model);

            void OnFileSelectedWithoutShowProgress(string typePage, string selectedFilePath, FileModel model);

            void Cancel();
        }

        public interface IModel
        {
            Flowable UploadFile(string typePage, string selectedFilePath, FileModel model);

            Single UploadFileWithoutProgress(string typePage, string filePath, FileModel model);
        }
    }
}
