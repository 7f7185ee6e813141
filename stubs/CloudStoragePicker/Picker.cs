// Stand-in for the CloudStoragePicker library's cloud storage sign-in
// service, which cannot be had here: it signs the local user in for the
// host's app and keeps no files. Only the members the bridge calls.
using System;

namespace CloudStoragePicker {
    public interface IPickerCallback {
    }

    public class Picker {
        private string account;
        private string appId;

        public string ShortDesc {
            get { return "Cloud Storage"; }
        }

        public string LongDesc {
            get { return "Opens and saves documents in cloud storage (local stand-in)"; }
        }

        public void InitHostAppId(string appId) {
            this.appId = appId;
            account = Environment.UserName;
        }

        public void GetUserInfo(out string user, out string detail) {
            if (account == null) {
                throw new InvalidOperationException("Nobody is signed in.");
            }

            user = account;
            detail = appId;
        }

        public void Logout(string accountName) {
            if (accountName != null && accountName != account) {
                throw new ArgumentException("Account " + accountName + " is not signed in.");
            }

            account = null;
        }
    }

    public class DownloadList {
        public readonly Picker Picker;

        public DownloadList(Picker picker) {
            Picker = picker;
        }
    }

    public class UploadList {
        public readonly Picker Picker;

        public UploadList(Picker picker) {
            Picker = picker;
        }
    }

    public class SharedList {
        public readonly Picker Picker;

        public SharedList(Picker picker) {
            Picker = picker;
        }
    }
}
