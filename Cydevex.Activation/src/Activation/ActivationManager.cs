/*
 * Judges activation from two copies of the activation record, one read through ActivationFileIO
 * and one through ActivationRegistryIO. GetInfo loads both copies. When exactly one is missing or
 * either is initialization data, the preferred copy is written back to both stores and then used;
 * otherwise the file copy is used. Saves and deletes go to both stores. GetInfo does not call
 * CheckInvalidCode or CheckInvalidSystemData; they test a record's code and machine identity on
 * their own.
 */
using Serilog;
using Cydevex.JukeDoX;
using Cydevex.Activation.IO;
using Cydevex.Activation.Offline;
using Cydevex.Activation.Online;
using System;
using System.Linq;

namespace Cydevex.Activation {
    /// <summary>
    /// アクティベーションを管理するクラス
    /// </summary>
    public class ActivationManager {
        /// <summary>
        /// アクティベーションの制限時間
        /// </summary>
        readonly IActivationConfig conf;

        /// <summary>
        /// 各アクティベーション情報にアクセスするクラス
        /// </summary>
        readonly IActivationIO[] Entries;
        readonly ActivationFileIO file;
        readonly ActivationRegistryIO reg;

        public ActivationManager(IActivationConfig _conf) {
            conf = _conf;
            file = new ActivationFileIO(conf);
            reg = new ActivationRegistryIO(conf);

            // Entries sets the order of saving and deleting. GetSyncedData loads file and reg
            // directly and passes the file copy first.
            Entries = new IActivationIO[] { file, reg };
        }

        /// <summary>
        /// アクティベーション情報を取得する
        /// </summary>
        /// <returns></returns>
        public ActivationInfo GetInfo() {
            var data = GetSyncedData();

            // データがない場合
            if (data == null) {
                // With no record in either store, the whole limit is reported as remaining.
                return new ActivationInfo(ActivationState.NoData, conf.ActivationLimit, data);
            }

            // 初期化用データの場合
            if (data.IsInitializeData()) {
                // Elapsed time counts from midnight of the stored day. Example: a limit of 30 days
                // and a record from 10 days ago leave 20 days. Past the limit the value goes
                // negative while the state stays Initialized, so callers must compare it
                // themselves.
                var e = DateTime.Now - data.Date;
                var remain = conf.ActivationLimit - e;
                return new ActivationInfo(ActivationState.Initialized, remain, data);
            }

            // Any ten-character code reaches this point. Activated records report a fixed 999 days
            // rather than a computed remaining time.
            return new ActivationInfo(ActivationState.Activated, TimeSpan.FromDays(999), data);
        }

        public OfflineActivator GetOfflineActivator() {
            return new OfflineActivator(conf);
        }

        public OnlineActivator GetOnlineActivator() {
            return new OnlineActivator(conf);
        }

        public void SaveActivationData(ActivationData data) {
            foreach (var e in Entries) {
                e.Save(data);
            }
        }

        public void DeleteActivationData() {
            foreach (var e in Entries) {
                e.Delete();
            }
        }

        /// <summary>
        /// アクティベーションコードが無効状態になっているかを確認する
        /// </summary>
        /// <returns></returns>
        public bool CheckInvalidCode(ActivationData data) {
            try {
                // Decode throws for a null code, a length other than ten or a non-digit character,
                // and the catch below turns that into invalid.
                var c = FtActivationCode.Decode(data.Code);

                // コード記載の日付が現在以前
                var c1 = c.GetDate() <= DateTime.Today;

                // チェックデジットの確認
                var c2 = c.ConfirmCheckDigit();

                // The code is valid only when its embedded date is today or earlier and both check
                // digits match; failing either check returns true.
                return !(c1 && c2);
            } catch (Exception e) {
                Log.Logger.Here().Error(e, "");

                // 万が一エラーが発生しても無効扱いにしておく
                return true;
            }
        }

        /// <summary>
        /// システム情報が有効かどうかを確認する
        /// </summary>
        /// <returns></returns>
        public bool CheckInvalidSystemData(ActivationData data) {
            // The record is invalid only when all three identifiers differ. Matching the current
            // machine on any one of user, machine name or product ID is enough to pass.
            var ic1 = data.UserName != SystemData.GetUserName();
            var ic2 = data.MachineName != SystemData.GetMachineName();
            var ic3 = data.SystemID != SystemData.GetProductID();

            if (ic1 && ic2 && ic3) return true;
            return false;
        }

        /// <summary>
        /// アクティベーション情報を取得する
        /// 各アクティベーション情報の情報を比較して情報を同期する
        /// </summary>
        /// <returns></returns>
        ActivationData GetSyncedData() {
            // Both stores are read on every call, before any comparison.
            var fileResult = file.Load();
            var regResult = reg.Load();

            // Example: the file holds an activated record and the registry holds an initialization
            // record. A sync is needed, the activated record is chosen and written to both stores.
            if (IsNeedSync(fileResult, regResult)) {
                // アクティベーション情報を同期する必要がある場合
                var data = SelectBestData(fileResult, regResult);
                Sync(data, Entries);
                return data;
            } else {
                // アクティベーション情報を同期する必要がない場合
                return fileResult;
            }
        }

        /// <summary>
        /// アクティベーション情報の同期が必要か
        /// </summary>
        bool IsNeedSync(params ActivationData[] datas) {
            // データが一つもない場合は同期の必要なし
            if (datas.All(d => d == null)) {
                // When both copies are null there is nothing to copy, and GetInfo reports NoData.
                return false;
            }

            // データがいずれか一つでも無い場合は同期が必要
            if (datas.Any(d => d == null)) {
                return true;
            }

            // データが全部初期化用データの場合も同期する
            if (datas.All(d => d.IsInitializeData())) {
                // When both copies are initialization data, both are rewritten with the file copy,
                // so two different start dates collapse into the file's date.
                return true;
            }

            // データがいずれか一つでも初期化用データの場合は同期が必要
            if (datas.Any(d => d.IsInitializeData())) {
                // Reached when one copy is activated and the other is initialization data.
                return true;
            }
            // Both copies are present and activated. No sync happens even if their codes differ,
            // and GetSyncedData returns the file copy.
            return false;
        }

        /// <summary>
        /// 情報が正しいもの又は、最初に見つかったアクティベーション情報を抜き出す
        /// </summary>
        ActivationData SelectBestData(params ActivationData[] datas) {
            if (datas.All(d => d == null)) {
                return null;
            }

            // nullを除外
            var notNullDatas = datas.Where(d => d != null).ToArray();
            // Takes the first record in argument order that is not initialization data; failing
            // that, the first record that is not null.
            var data = notNullDatas.FirstOrDefault(d => !d.IsInitializeData());
            if (data != null) {
                return data;
            } else {
                return notNullDatas.FirstOrDefault();
            }
        }

        /// <summary>
        /// アクティベーション情報を保存する
        /// </summary>
        /// <param name="data"></param>
        void Sync(ActivationData data, IActivationIO[] entries) {
            // The chosen record is written to every entry, including the one it was read from.
            foreach (var e in entries) e.Save(data);
        }
    }
}
