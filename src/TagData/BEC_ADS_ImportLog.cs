/*
 * Writes a tag import log to an HTML stream by adding a UTF-8 charset meta tag, then leaving the
 * rest of the output and the returned error count to the base ImportLog.
 */
using BradeVel.BaseClasses.EditDriver.TagData;
using System;
using System.IO;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
    /// <summary>
    /// BEC_ADSのタグインポート時のログを表すクラス。
    /// </summary>
    internal class BEC_ADS_ImportLog : ImportLog
    {
        public BEC_ADS_ImportLog()
            : base()
        {
        }

        /// <summary>
        /// 指定された作業、パスとログからクラスのインスンスを初期化する。
        /// </summary>
        /// <param name="Kind">作業の種類。</param>
        /// <param name="Path">ファイルのパス。</param>
        public BEC_ADS_ImportLog(ImportLog.WorkKind Kind, string Path)
            : base(Kind, Path)
        {
        }

        /// <summary>
        /// ログをファイルに出力する。
        /// </summary>
        /// <param name="htmlWriter">出力先のライター。</param>
        /// <returns>エラーの数。</returns>
        protected override uint OutputLog(StreamWriter htmlWriter)
        {
            // 文字コードを指定する。
            htmlWriter.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />");
            // The meta tag is written before calling the base, so it precedes everything the base
            // class writes to this writer.
            return base.OutputLog(htmlWriter);
        }
    }
}
