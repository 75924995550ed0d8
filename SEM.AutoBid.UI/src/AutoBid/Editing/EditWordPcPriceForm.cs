/*
 * Lets the user change the bid price of the selected words in one of three ways: raise it by a
 * percent or a fixed amount with an optional upper cap, lower it the same way with an optional
 * floor, or set an exact value. Every change to a radio button, check box or amount box re-runs
 * RefreshSumbitEnable. As a result, OK is enabled only when the active mode has a positive amount
 * and any ticked limit is positive. GetNewPrice reads the controls each time it is called and
 * turns an old price into the new one, with a 0.01 minimum in each of the three modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SEM.AutoBid.UI.AutoBid.Editing
{
    public class EditWordPcPriceForm : XtraForm
    {
        private IContainer components;

        private SimpleButton simpleButtonOK;
        private SimpleButton simpleButtonCancel;
        private RadioButton radioButtonDown;
        private RadioButton radioButtonSpecified;
        private RadioButton radioButtonUp;
        private Label label1;
        private NumericTextBox numericTextBoxUpValue;
        private NumericTextBox numericTextBoxDownValue;
        private NumericTextBox numericTextBoxMaxLimit;
        private CheckBox checkBoxMaxLimit;
        private CheckBox checkBoxMinLimit;
        private NumericTextBox numericTextBoxMinLimit;
        private NumericTextBox numericTextBoxSpecifiedValue;
        private Label label2;
        private Label label3;
        private Label label4;
        private ComboBoxEdit comboBoxEditUpType;
        private ComboBoxEdit comboBoxEditDownType;
        private Label label5;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. Specified mode starts checked and both unit combos
        /// start on "%", so a fresh dialog opens in set-exact-price mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.simpleButtonOK = new SimpleButton();
            this.simpleButtonCancel = new SimpleButton();
            this.radioButtonDown = new RadioButton();
            this.radioButtonSpecified = new RadioButton();
            this.radioButtonUp = new RadioButton();
            this.label1 = new Label();
            this.numericTextBoxUpValue = new NumericTextBox();
            this.numericTextBoxDownValue = new NumericTextBox();
            this.numericTextBoxMaxLimit = new NumericTextBox();
            this.checkBoxMaxLimit = new CheckBox();
            this.checkBoxMinLimit = new CheckBox();
            this.numericTextBoxMinLimit = new NumericTextBox();
            this.numericTextBoxSpecifiedValue = new NumericTextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.comboBoxEditUpType = new ComboBoxEdit();
            this.comboBoxEditDownType = new ComboBoxEdit();
            this.label5 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUpType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDownType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.simpleButtonOK.Location = new Point(172, 238);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new Size(75, 23);
            this.simpleButtonOK.TabIndex = 0;
            this.simpleButtonOK.Text = "更改价格";
            this.simpleButtonOK.Click += simpleButtonOK_Click;
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = DialogResult.Cancel;
            this.simpleButtonCancel.Location = new Point(253, 238);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new Size(75, 23);
            this.simpleButtonCancel.TabIndex = 1;
            this.simpleButtonCancel.Text = "取消";
            this.simpleButtonCancel.Click += simpleButtonCancel_Click;
            // 
            // radioButtonDown
            // 
            this.radioButtonDown.AutoSize = true;
            this.radioButtonDown.Location = new Point(45, 104);
            this.radioButtonDown.Name = "radioButtonDown";
            this.radioButtonDown.Size = new Size(133, 18);
            this.radioButtonDown.TabIndex = 9;
            this.radioButtonDown.Text = "将出价降低以下数额";
            this.radioButtonDown.UseVisualStyleBackColor = true;
            this.radioButtonDown.CheckedChanged += radioButtonDown_CheckedChanged;
            // 
            // radioButtonSpecified
            // 
            this.radioButtonSpecified.AutoSize = true;
            this.radioButtonSpecified.Checked = true;
            this.radioButtonSpecified.Location = new Point(45, 179);
            this.radioButtonSpecified.Name = "radioButtonSpecified";
            this.radioButtonSpecified.Size = new Size(145, 18);
            this.radioButtonSpecified.TabIndex = 8;
            this.radioButtonSpecified.TabStop = true;
            this.radioButtonSpecified.Text = "将出价修改为指定数额";
            this.radioButtonSpecified.UseVisualStyleBackColor = true;
            this.radioButtonSpecified.CheckedChanged += radioButtonSpecified_CheckedChanged;
            // 
            // radioButtonUp
            // 
            this.radioButtonUp.AutoSize = true;
            this.radioButtonUp.Location = new Point(45, 35);
            this.radioButtonUp.Name = "radioButtonUp";
            this.radioButtonUp.Size = new Size(133, 18);
            this.radioButtonUp.TabIndex = 7;
            this.radioButtonUp.Text = "将出价提高以下数额";
            this.radioButtonUp.UseVisualStyleBackColor = true;
            this.radioButtonUp.CheckedChanged += radioButtonUp_CheckedChanged;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(103, 14);
            this.label1.TabIndex = 6;
            this.label1.Text = "更改所选项目出价";
            // 
            // numericTextBoxUpValue
            // 
            this.numericTextBoxUpValue.IsIntegerInput = false;
            this.numericTextBoxUpValue.Location = new Point(191, 34);
            this.numericTextBoxUpValue.MaxLength = 5;
            this.numericTextBoxUpValue.MaxValue = 0D;
            this.numericTextBoxUpValue.Name = "numericTextBoxUpValue";
            this.numericTextBoxUpValue.Size = new Size(53, 22);
            this.numericTextBoxUpValue.TabIndex = 10;
            this.numericTextBoxUpValue.TextChanged += numericTextBoxUpValue_TextChanged;
            // 
            // numericTextBoxDownValue
            // 
            this.numericTextBoxDownValue.IsIntegerInput = false;
            this.numericTextBoxDownValue.Location = new Point(191, 103);
            this.numericTextBoxDownValue.MaxLength = 5;
            this.numericTextBoxDownValue.MaxValue = 0D;
            this.numericTextBoxDownValue.Name = "numericTextBoxDownValue";
            this.numericTextBoxDownValue.Size = new Size(53, 22);
            this.numericTextBoxDownValue.TabIndex = 11;
            this.numericTextBoxDownValue.TextChanged += numericTextBoxDownValue_TextChanged;
            // 
            // numericTextBoxMaxLimit
            // 
            this.numericTextBoxMaxLimit.IsIntegerInput = false;
            this.numericTextBoxMaxLimit.Location = new Point(191, 68);
            this.numericTextBoxMaxLimit.MaxLength = 5;
            this.numericTextBoxMaxLimit.MaxValue = 0D;
            this.numericTextBoxMaxLimit.Name = "numericTextBoxMaxLimit";
            this.numericTextBoxMaxLimit.Size = new Size(53, 22);
            this.numericTextBoxMaxLimit.TabIndex = 12;
            this.numericTextBoxMaxLimit.TextChanged += numericTextBoxMaxLimit_TextChanged;
            // 
            // checkBoxMaxLimit
            // 
            this.checkBoxMaxLimit.AutoSize = true;
            this.checkBoxMaxLimit.Location = new Point(99, 70);
            this.checkBoxMaxLimit.Name = "checkBoxMaxLimit";
            this.checkBoxMaxLimit.Size = new Size(86, 18);
            this.checkBoxMaxLimit.TabIndex = 13;
            this.checkBoxMaxLimit.Text = "出价不高于";
            this.checkBoxMaxLimit.UseVisualStyleBackColor = true;
            this.checkBoxMaxLimit.CheckedChanged += checkBoxMaxLimit_CheckedChanged;
            // 
            // checkBoxMinLimit
            // 
            this.checkBoxMinLimit.AutoSize = true;
            this.checkBoxMinLimit.Location = new Point(99, 142);
            this.checkBoxMinLimit.Name = "checkBoxMinLimit";
            this.checkBoxMinLimit.Size = new Size(86, 18);
            this.checkBoxMinLimit.TabIndex = 14;
            this.checkBoxMinLimit.Text = "出价不低于";
            this.checkBoxMinLimit.UseVisualStyleBackColor = true;
            this.checkBoxMinLimit.CheckedChanged += checkBoxMinLimit_CheckedChanged;
            // 
            // numericTextBoxMinLimit
            // 
            this.numericTextBoxMinLimit.IsIntegerInput = false;
            this.numericTextBoxMinLimit.Location = new Point(191, 140);
            this.numericTextBoxMinLimit.MaxLength = 5;
            this.numericTextBoxMinLimit.MaxValue = 0D;
            this.numericTextBoxMinLimit.Name = "numericTextBoxMinLimit";
            this.numericTextBoxMinLimit.Size = new Size(53, 22);
            this.numericTextBoxMinLimit.TabIndex = 15;
            this.numericTextBoxMinLimit.TextChanged += numericTextBoxMinLimit_TextChanged;
            // 
            // numericTextBoxSpecifiedValue
            // 
            this.numericTextBoxSpecifiedValue.IsIntegerInput = false;
            this.numericTextBoxSpecifiedValue.Location = new Point(191, 177);
            this.numericTextBoxSpecifiedValue.MaxLength = 5;
            this.numericTextBoxSpecifiedValue.MaxValue = 0D;
            this.numericTextBoxSpecifiedValue.Name = "numericTextBoxSpecifiedValue";
            this.numericTextBoxSpecifiedValue.Size = new Size(53, 22);
            this.numericTextBoxSpecifiedValue.TabIndex = 16;
            this.numericTextBoxSpecifiedValue.TextChanged += numericTextBoxSpecifiedValue_TextChanged;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(250, 71);
            this.label2.Name = "label2";
            this.label2.Size = new Size(19, 14);
            this.label2.TabIndex = 17;
            this.label2.Text = "元";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(250, 143);
            this.label3.Name = "label3";
            this.label3.Size = new Size(19, 14);
            this.label3.TabIndex = 18;
            this.label3.Text = "元";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(250, 181);
            this.label4.Name = "label4";
            this.label4.Size = new Size(19, 14);
            this.label4.TabIndex = 19;
            this.label4.Text = "元";
            // 
            // comboBoxEditUpType
            // 
            this.comboBoxEditUpType.EditValue = "%";
            this.comboBoxEditUpType.Location = new Point(250, 34);
            this.comboBoxEditUpType.Name = "comboBoxEditUpType";
            this.comboBoxEditUpType.Properties.AllowFocused = false;
            this.comboBoxEditUpType.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.comboBoxEditUpType.Properties.Items.AddRange(new object[] { "%", "元" });
            this.comboBoxEditUpType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditUpType.Size = new Size(37, 21);
            this.comboBoxEditUpType.TabIndex = 22;
            // 
            // comboBoxEditDownType
            // 
            this.comboBoxEditDownType.EditValue = "%";
            this.comboBoxEditDownType.Location = new Point(250, 103);
            this.comboBoxEditDownType.Name = "comboBoxEditDownType";
            this.comboBoxEditDownType.Properties.AllowFocused = false;
            this.comboBoxEditDownType.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.comboBoxEditDownType.Properties.Items.AddRange(new object[] { "%", "元" });
            this.comboBoxEditDownType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditDownType.Size = new Size(37, 21);
            this.comboBoxEditDownType.TabIndex = 23;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(63, 212);
            this.label5.Name = "label5";
            this.label5.Size = new Size(181, 14);
            this.label5.TabIndex = 24;
            this.label5.Text = "※ 低于0.01的价格将设置为0.01";
            // 
            // EditWordPcPriceForm
            // 
            this.AcceptButton = this.simpleButtonOK;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new Size(340, 273);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxEditDownType);
            this.Controls.Add(this.comboBoxEditUpType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericTextBoxSpecifiedValue);
            this.Controls.Add(this.numericTextBoxMinLimit);
            this.Controls.Add(this.checkBoxMinLimit);
            this.Controls.Add(this.checkBoxMaxLimit);
            this.Controls.Add(this.numericTextBoxMaxLimit);
            this.Controls.Add(this.numericTextBoxDownValue);
            this.Controls.Add(this.numericTextBoxUpValue);
            this.Controls.Add(this.radioButtonDown);
            this.Controls.Add(this.radioButtonSpecified);
            this.Controls.Add(this.radioButtonUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditWordPcPriceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "修改所选词出价";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUpType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDownType.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region ==方法==

        public EditWordPcPriceForm()
        {
            InitializeComponent();
            // Called after InitializeComponent because the handlers fire only on later changes.
            // With Specified mode checked and its box empty, this leaves OK disabled when the
            // dialog opens.
            RefreshSumbitEnable();
        }

        /// <summary>
        /// Applies the checked mode to oldPrice. Any ticked limit is applied first and the 0.01
        /// minimum last, so the minimum always wins.
        /// </summary>
        public float GetNewPrice(float oldPrice)
        {
            float newPrice = oldPrice;
            //提高单价
            if (radioButtonUp.Checked)
            {
                if (IsChangePercent)
                {
                    // Example: old price 2.00 raised by 10 gives 2.00 + 0.20 = 2.20. If the cap is
                    // ticked with 2.10, the next check lowers the result to 2.10.
                    newPrice += oldPrice * (UpValue / 100.0f);
                }
                else
                {
                    newPrice += UpValue;
                }
                if (checkBoxMaxLimit.Checked && newPrice > MaxLimitValue)
                {
                    newPrice = MaxLimitValue;
                }
                // Because this comes after the cap, a ticked cap that reads as 0 still yields 0.01
                // rather than 0.
                if (newPrice < 0.01f)
                {
                    newPrice = 0.01f;
                }
            }
            //降低单价
            else if (radioButtonDown.Checked)
            {
                if (IsChangePercent)
                {
                    // Example: old price 2.00 lowered by a fixed 5 gives -3.00. With a floor of
                    // 0.50 ticked it becomes 0.50; otherwise the check below lifts it to 0.01.
                    newPrice -= oldPrice * (DownValue / 100.0f);
                }
                else
                {
                    newPrice -= DownValue;
                }
                if (checkBoxMinLimit.Checked && newPrice < MinLimitValue)
                {
                    newPrice = MinLimitValue;
                }
                if (newPrice < 0.01f)
                {
                    newPrice = 0.01f;
                }
            }
            //指定单价
            else if (radioButtonSpecified.Checked)
            {
                // The old price is ignored here; an empty or non-positive box reads as 0 and ends
                // up as 0.01.
                newPrice = SpecifiedValue;
                if (newPrice < 0.01f)
                {
                    newPrice = 0.01f;
                }
            }
            // If no mode radio is checked, the old price is returned unchanged.
            return newPrice;
        }
        #endregion
        #region ==事件处理==

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        #endregion
        #region ==属性==

        /// <summary>
        /// Each of these properties re-parses its box on every read, so a value always matches the
        /// box's current text.
        /// </summary>
        private float UpValue
        {
            get { return GetValidFloatValue(numericTextBoxUpValue.Text); }
        }

        private float DownValue
        {
            get { return GetValidFloatValue(numericTextBoxDownValue.Text); }
        }

        private float MaxLimitValue
        {
            get { return GetValidFloatValue(numericTextBoxMaxLimit.Text); }
        }

        private float MinLimitValue
        {
            get { return GetValidFloatValue(numericTextBoxMinLimit.Text); }
        }

        private float SpecifiedValue
        {
            get { return GetValidFloatValue(numericTextBoxSpecifiedValue.Text); }
        }
        /// <summary>
        /// 是否百分比变化
        /// </summary>
        private bool IsChangePercent
        {
            get
            {
                // Index 0 is "%", the first item added to each combo; any other selection means a
                // fixed amount.
                if (radioButtonUp.Checked)
                {
                    return comboBoxEditUpType.SelectedIndex == 0;
                }
                else if (radioButtonDown.Checked)
                {
                    return comboBoxEditDownType.SelectedIndex == 0;
                }
                // Specified mode never uses the unit, so false is returned for it.
                return false;
            }
        }
       
        #endregion
        #region ==辅助方法==
       

        private float GetValidFloatValue(string text)
        {
            float result = 0.00f;
            // Returns the number only when it parses and is positive. Empty, unparsable, zero or
            // negative text all give 0, which the rest of the form treats as no value.
            if (float.TryParse(text.Trim(), out result) && result > 0)
            {
                return result;
            }
            return 0.00f;
        }
        /// <summary>
        /// 刷新确定按钮是否可用
        /// </summary>
        private void RefreshSumbitEnable()
        {
            // Each passing branch enables OK and returns early; every other path falls through to
            // disable it. For raise and lower, a ticked limit must also be positive.
            if (radioButtonUp.Checked)
            {
                if (UpValue > 0 && (!checkBoxMaxLimit.Checked || MaxLimitValue > 0))
                {
                    simpleButtonOK.Enabled = true;
                    return;
                }
            }
            else if (radioButtonDown.Checked)
            {
                if (DownValue > 0 && (!checkBoxMinLimit.Checked || MinLimitValue > 0))
                {
                    simpleButtonOK.Enabled = true;
                    return;
                }
            }
            else if (radioButtonSpecified.Checked)
            {
                if (SpecifiedValue > 0)
                {
                    simpleButtonOK.Enabled = true;
                    return;
                }
            }
            simpleButtonOK.Enabled = false;
        }

        #endregion

        #region ==内部事件==
        /// <summary>
        /// Each handler below only re-evaluates OK. The unit combos have no handler because the
        /// unit does not affect whether OK is allowed.
        /// </summary>
        private void radioButtonUp_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void radioButtonDown_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void radioButtonSpecified_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void numericTextBoxUpValue_TextChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void checkBoxMaxLimit_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void numericTextBoxMaxLimit_TextChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void numericTextBoxDownValue_TextChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void numericTextBoxMinLimit_TextChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void numericTextBoxSpecifiedValue_TextChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }

        private void checkBoxMinLimit_CheckedChanged(object sender, EventArgs e)
        {
            RefreshSumbitEnable();
        }
        #endregion
    }
}
