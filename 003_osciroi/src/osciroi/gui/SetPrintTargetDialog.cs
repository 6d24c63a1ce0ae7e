/*
 * Dialog that chooses which diary entries to print and in which order, and reports the choice
 * through PrintFilter and NewerFirst. Checking the custom option immediately opens
 * CreateFilterDialog, seeded with the diary's categories, its date range and the current mFilter.
 * Accepting that dialog replaces mFilter, and cancelling it switches back to all entries.
 * PrintFilter returns null whenever all entries are selected, and otherwise returns mFilter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using osciroi.diary;
using osciroi.diary.filter;

namespace osciroi.gui
{
    /// <summary>
    ///     <para>印刷対象を設定するダイアログ。</para>
    /// </summary>
    public class SetPrintTargetDialog : Form
    {
        private IContainer components;
        private GroupBox groupBoxTarget;
        private RadioButton radioButtonCustom;
        private RadioButton radioButtonAll;
        private Button buttonNext;
        private Button buttonCancel;
        private GroupBox groupBoxOrder;
        private RadioButton radioButtonOldToNew;
        private RadioButton radioButtonNewToOld;
        private Diary diary;
        private DiaryItemFilter filter;
        /// <summary>
        /// The filter built in CreateFilterDialog, starting as the caller's filter; it is kept when
        /// the user switches back to all entries, and passed back in as the starting filter next time.
        /// </summary>
        private CompositeFilter mFilter;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupBoxTarget = new GroupBox();
            radioButtonCustom = new RadioButton();
            radioButtonAll = new RadioButton();
            buttonNext = new Button();
            buttonCancel = new Button();
            groupBoxOrder = new GroupBox();
            radioButtonOldToNew = new RadioButton();
            radioButtonNewToOld = new RadioButton();
            groupBoxTarget.SuspendLayout();
            groupBoxOrder.SuspendLayout();
            SuspendLayout();
            groupBoxTarget.Anchor =
                AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxTarget.AutoSize = true;
            groupBoxTarget.Controls.Add(radioButtonCustom);
            groupBoxTarget.Controls.Add(radioButtonAll);
            groupBoxTarget.Location = new System.Drawing.Point(12, 12);
            groupBoxTarget.Name = "groupBox1";
            groupBoxTarget.Padding = new Padding(12);
            groupBoxTarget.Size = new System.Drawing.Size(241, 92);
            groupBoxTarget.TabIndex = 0;
            groupBoxTarget.TabStop = false;
            groupBoxTarget.Text = "印刷対象";
            radioButtonCustom.AutoSize = true;
            radioButtonCustom.Location = new System.Drawing.Point(15, 49);
            radioButtonCustom.Name = "radioButtonCustom";
            radioButtonCustom.Size = new System.Drawing.Size(101, 16);
            radioButtonCustom.TabIndex = 0;
            radioButtonCustom.Text = "条件を設定(&S)...";
            radioButtonCustom.UseVisualStyleBackColor = true;
            radioButtonCustom.CheckedChanged += radioButtonCustom_CheckedChanged;
            radioButtonAll.AutoSize = true;
            radioButtonAll.Checked = true;
            radioButtonAll.Location = new System.Drawing.Point(15, 27);
            radioButtonAll.Name = "radioButtonAll";
            radioButtonAll.Size = new System.Drawing.Size(94, 16);
            radioButtonAll.TabIndex = 0;
            radioButtonAll.TabStop = true;
            radioButtonAll.Text = "全ての記事(&A)";
            radioButtonAll.UseVisualStyleBackColor = true;
            buttonNext.Anchor =
                AnchorStyles.Bottom | AnchorStyles.Right;
            buttonNext.DialogResult = DialogResult.OK;
            buttonNext.Location = new System.Drawing.Point(97, 210);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(75, 23);
            buttonNext.TabIndex = 1;
            buttonNext.Text = "次へ(&N)...";
            buttonNext.UseVisualStyleBackColor = true;
            buttonCancel.Anchor =
                AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(178, 210);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "取消(&C)";
            buttonCancel.UseVisualStyleBackColor = true;
            groupBoxOrder.AutoSize = true;
            groupBoxOrder.Controls.Add(radioButtonOldToNew);
            groupBoxOrder.Controls.Add(radioButtonNewToOld);
            groupBoxOrder.Location = new System.Drawing.Point(12, 112);
            groupBoxOrder.Name = "groupBox2";
            groupBoxOrder.Padding = new Padding(12);
            groupBoxOrder.Size = new System.Drawing.Size(241, 92);
            groupBoxOrder.TabIndex = 2;
            groupBoxOrder.TabStop = false;
            groupBoxOrder.Text = "印刷順序";
            radioButtonOldToNew.AutoSize = true;
            radioButtonOldToNew.Location = new System.Drawing.Point(15, 49);
            radioButtonOldToNew.Name = "radioButtonOldToNew";
            radioButtonOldToNew.Size = new System.Drawing.Size(127, 16);
            radioButtonOldToNew.TabIndex = 0;
            radioButtonOldToNew.Text = "一番古い記事が先頭";
            radioButtonOldToNew.UseVisualStyleBackColor = true;
            radioButtonNewToOld.AutoSize = true;
            radioButtonNewToOld.Checked = true;
            radioButtonNewToOld.Location = new System.Drawing.Point(15, 27);
            radioButtonNewToOld.Name = "radioButtonNewToOld";
            radioButtonNewToOld.Size = new System.Drawing.Size(115, 16);
            radioButtonNewToOld.TabIndex = 0;
            radioButtonNewToOld.TabStop = true;
            radioButtonNewToOld.Text = "最新の記事が先頭";
            radioButtonNewToOld.UseVisualStyleBackColor = true;
            AcceptButton = buttonNext;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(265, 245);
            Controls.Add(groupBoxOrder);
            Controls.Add(buttonCancel);
            Controls.Add(buttonNext);
            Controls.Add(groupBoxTarget);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SetPrintTargetDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "印刷対象を設定";
            groupBoxTarget.ResumeLayout(false);
            groupBoxTarget.PerformLayout();
            groupBoxOrder.ResumeLayout(false);
            groupBoxOrder.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        ///     <para>印刷対象を設定するダイアログを生成する。</para>
        ///     <para>
        ///         このとき，引数はそれぞれ
        ///         <list type="bullet">
        ///             <item>
        ///                 <description>印刷対象を設定するフィルタ</description>
        ///             </item>
        ///             <item>
        ///                 <description>現在開かれている日記</description>
        ///             </item>
        ///         </list>
        ///     </para>
        /// </summary>
        public SetPrintTargetDialog(DiaryItemFilter filter, Diary diary)
        {
            InitializeComponent();
            this.filter = filter;
            this.diary = diary;
            // 呼び出し元の表示条件を、条件を設定するときの初期値にする
            mFilter = filter as CompositeFilter;
            // A filter that is not a CompositeFilter is wrapped in a new one, so mFilter is always
            // a CompositeFilter. A null filter leaves mFilter null until the custom dialog returns
            // one.
            if (mFilter == null && filter != null)
            {
                mFilter = new CompositeFilter();
                mFilter.Add(filter);
            }
        }

        /// <summary>
        ///     <para>印刷対象を表すフィルタを返す。</para>
        /// </summary>
        public DiaryItemFilter PrintFilter
        {
            get
            {
                // The all-entries choice wins over any filter built earlier, so mFilter is ignored
                // here but kept for the next time custom is chosen.
                if (radioButtonAll.Checked)
                {
                    return null;
                }
                return mFilter;
            }
        }

        /// <summary>
        ///     <para>新しい記事を先行して印刷するかどうかを返す。</para>
        /// </summary>
        public bool NewerFirst
        {
            get => radioButtonNewToOld.Checked;

            set => radioButtonNewToOld.Checked = value;
        }

        private void radioButtonCustom_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button becomes unchecked, so the filter dialog
            // opens only when custom becomes selected.
            if (radioButtonCustom.Checked)
            {
                var d = new CreateFilterDialog();
                d.Text = "印刷対象を設定";
                d.Submit = "決定(&O)";
                // diary must not be null by now, because its categories and its oldest and latest
                // dates are read here.
                d.SetupCategory(diary.GetCategoryList());
                d.MinDate = diary.OldestDate;
                d.MaxDate = diary.LastDate;
                d.SetupTag(mFilter);
                if (d.ShowDialog() == DialogResult.OK)
                {
                    mFilter = d.GetFilter();
                }
                else
                {
                    // Checking the all-entries button unchecks custom, which re-enters this
                    // handler but does nothing because custom is no longer checked.
                    radioButtonAll.Checked = true;
                }
                d.Dispose();
            }
        }
    }
}
