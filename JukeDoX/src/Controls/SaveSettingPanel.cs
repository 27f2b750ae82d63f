/*
 * Lets the user choose a codec and bitrate, per-chapter splitting and trailing silence, all
 * data-bound to an EncodeSetting and a RecordingSetting. InitGUI fills the codec list from the
 * encoder, and InitData binds the two setting objects and listens for their changes. Each codec
 * change rebuilds the bitrate list from that codec's entry in the encoder's table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Cydevex.Audio;
using Cydevex.JukeDoX.Recording;

namespace Cydevex.JukeDoX.Controls
{
    public partial class SaveSettingPanel : UserControl
    {
        /// <summary>
        /// Supplies the codec list and the per-codec bitrate table read by SelectCodecBitrate.
        /// </summary>
        VoiceEncoder encoder;
        EncodeSetting encoderSetting;

        public SaveSettingPanel()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// コーデック情報のデータを適用する
        /// </summary>
        /// <param name="e">コーデック情報</param>
        internal void InitGUI(VoiceEncoder e)
        {
            this.encoder = e;

            // コンボボックスに情報を設定する
            this.comboBoxCodec.DataSource = e.SupportedEndcoders()
                .Select(c => Tuple.Create(c.GetName(), c)).ToArray();
            this.comboBoxCodec.DisplayMember = "Item1";
            this.comboBoxCodec.ValueMember = "Item2";

            this.SelectCodecBitrate();
        }

        /// <summary>
        /// エンコード設定のデータを適用する
        /// </summary>
        /// <param name="enc">エンコード設定</param>
        internal void InitData(EncodeSetting enc, RecordingSetting rec)
        {
            this.encoderSetting = enc;
            this.encoderSetting.PropertyChanged += this.EncoderSetting_PropertyChanged;

            this.bindingSourceEncodeSetting.DataSource = enc;
            this.bindingSourceRecordingSetting.DataSource = rec;

            this.SelectCodecBitrate();
        }

        /// <summary>
        /// エンコード設定の変更検知
        /// </summary>
        /// <param name="sender">エンコード設定</param>
        /// <param name="e">イベント情報</param>
        void EncoderSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a codec change alters which bitrates are valid.
            if (e.PropertyName == "Codec")
            {
                this.SelectCodecBitrate();
            }
        }

        /// <summary>
        /// ビットレートのコンボボックスを更新する
        /// </summary>
        void SelectCodecBitrate()
        {
            Codec? codec = this.GetSelectedCodec();

            if (codec.HasValue)
            {
                var bitrates = this.encoder.BitRates[codec.Value];

                // Fallback when the previous bitrate is not offered by the new codec.
                BitRate br = BitRate.BR128;

                // Read before DataSource is replaced, because rebinding the list resets the
                // selection.
                var prevBitRate = this.GetSelectedBitRate();
                if (prevBitRate.HasValue && bitrates.Contains(prevBitRate.Value))
                {
                    br = prevBitRate.Value;
                }

                this.comboBoxBitRate.DataSource = bitrates
                    .Select(b => Tuple.Create(b.GetDisplayValue(), b)).ToArray();
                this.comboBoxBitRate.DisplayMember = "Item1";
                this.comboBoxBitRate.ValueMember = "Item2";

                // The Bitrate binding uses OnPropertyChanged, so this selection is written back to
                // EncodeSetting.Bitrate.
                this.comboBoxBitRate.SelectedValue = br;
            }
        }

        Codec? GetSelectedCodec()
        {
            // Yields null when nothing is selected or the value is not a Codec, such as before
            // InitGUI sets a data source.
            return this.comboBoxCodec.SelectedValue as Codec?;
        }

        BitRate? GetSelectedBitRate()
        {
            return this.comboBoxBitRate.SelectedValue as BitRate?;
        }
    }
}
