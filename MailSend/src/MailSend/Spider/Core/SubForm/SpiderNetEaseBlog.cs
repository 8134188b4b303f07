using MailSend.AppObject;
using MailSend.Other.Func;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MailSend.Spider.Core.SubForm
{
    public class SpiderNetEaseBlog : Form
    {
        //自定义结构化类型  
        struct CBItem
        {
            public string Name;
            public string Value;
            public override string ToString()
            {
                return Name;
            }
        }
        struct CityListItem
        {
            public string Name;
            public string Value;
            public List<CityListItem> SubItme;
            public override string ToString()
            {
                return Name;
            }
        }

        CBItem AnyItem;

        //省份及其城市数据
        List<CityListItem> ProvinceList = new List<CityListItem>();

        private System.ComponentModel.IContainer components = null;
        private Label lbl_Gender;
        private Label lbl_Age;
        private Label lbl_City;
        private Label lbl_Province;
        private ComboBox cb_Gender;
        private ComboBox cb_Age_S;
        private ComboBox cb_City;
        private ComboBox cb_Province;
        private ComboBox cb_Age_E;
        private Label lbl_Age_S;
        private Button btn_Cancel;
        private Button btn_Start;

        object[] AgeItems = new object[]{
            new CBItem(){ Name="1", Value="1"},
            new CBItem(){ Name="2", Value="2"},
            new CBItem(){ Name="3", Value="3"},
            new CBItem(){ Name="4", Value="4"},
            new CBItem(){ Name="5", Value="5"},
            new CBItem(){ Name="6", Value="6"},
            new CBItem(){ Name="7", Value="7"},
            new CBItem(){ Name="8", Value="8"},
            new CBItem(){ Name="9", Value="9"},
            new CBItem(){ Name="10", Value="10"},
            new CBItem(){ Name="11", Value="11"},
            new CBItem(){ Name="12", Value="12"},
            new CBItem(){ Name="13", Value="13"},
            new CBItem(){ Name="14", Value="14"},
            new CBItem(){ Name="15", Value="15"},
            new CBItem(){ Name="16", Value="16"},
            new CBItem(){ Name="17", Value="17"},
            new CBItem(){ Name="18", Value="18"},
            new CBItem(){ Name="19", Value="19"},
            new CBItem(){ Name="20", Value="20"},
            new CBItem(){ Name="21", Value="21"},
            new CBItem(){ Name="22", Value="22"},
            new CBItem(){ Name="23", Value="23"},
            new CBItem(){ Name="24", Value="24"},
            new CBItem(){ Name="25", Value="25"},
            new CBItem(){ Name="26", Value="26"},
            new CBItem(){ Name="27", Value="27"},
            new CBItem(){ Name="28", Value="28"},
            new CBItem(){ Name="29", Value="29"},
            new CBItem(){ Name="30", Value="30"},
            new CBItem(){ Name="31", Value="31"},
            new CBItem(){ Name="32", Value="32"},
            new CBItem(){ Name="33", Value="33"},
            new CBItem(){ Name="34", Value="34"},
            new CBItem(){ Name="35", Value="35"},
            new CBItem(){ Name="36", Value="36"},
            new CBItem(){ Name="37", Value="37"},
            new CBItem(){ Name="38", Value="38"},
            new CBItem(){ Name="39", Value="39"},
            new CBItem(){ Name="40", Value="40"},
            new CBItem(){ Name="41", Value="41"},
            new CBItem(){ Name="42", Value="42"},
            new CBItem(){ Name="43", Value="43"},
            new CBItem(){ Name="44", Value="44"},
            new CBItem(){ Name="45", Value="45"},
            new CBItem(){ Name="46", Value="46"},
            new CBItem(){ Name="47", Value="47"},
            new CBItem(){ Name="48", Value="48"},
            new CBItem(){ Name="49", Value="49"},
            new CBItem(){ Name="50", Value="50"},
            new CBItem(){ Name="51", Value="51"},
            new CBItem(){ Name="52", Value="52"},
            new CBItem(){ Name="53", Value="53"},
            new CBItem(){ Name="54", Value="54"},
            new CBItem(){ Name="55", Value="55"},
            new CBItem(){ Name="56", Value="56"},
            new CBItem(){ Name="57", Value="57"},
            new CBItem(){ Name="58", Value="58"},
            new CBItem(){ Name="59", Value="59"},
            new CBItem(){ Name="60", Value="60"},
            new CBItem(){ Name="61", Value="61"},
            new CBItem(){ Name="62", Value="62"},
            new CBItem(){ Name="63", Value="63"},
            new CBItem(){ Name="64", Value="64"},
            new CBItem(){ Name="65", Value="65"},
            new CBItem(){ Name="66", Value="66"},
            new CBItem(){ Name="67", Value="67"},
            new CBItem(){ Name="68", Value="68"},
            new CBItem(){ Name="69", Value="69"},
            new CBItem(){ Name="70", Value="70"},
            new CBItem(){ Name="71", Value="71"},
            new CBItem(){ Name="72", Value="72"},
            new CBItem(){ Name="73", Value="73"},
            new CBItem(){ Name="74", Value="74"},
            new CBItem(){ Name="75", Value="75"},
            new CBItem(){ Name="76", Value="76"},
            new CBItem(){ Name="77", Value="77"},
            new CBItem(){ Name="78", Value="78"},
            new CBItem(){ Name="79", Value="79"},
            new CBItem(){ Name="80", Value="80"},
            new CBItem(){ Name="81", Value="81"},
            new CBItem(){ Name="82", Value="82"},
            new CBItem(){ Name="83", Value="83"},
            new CBItem(){ Name="84", Value="84"},
            new CBItem(){ Name="85", Value="85"},
            new CBItem(){ Name="86", Value="86"},
            new CBItem(){ Name="87", Value="87"},
            new CBItem(){ Name="88", Value="88"},
            new CBItem(){ Name="89", Value="89"},
            new CBItem(){ Name="90", Value="90"},
            new CBItem(){ Name="91", Value="91"},
            new CBItem(){ Name="92", Value="92"},
            new CBItem(){ Name="93", Value="93"},
            new CBItem(){ Name="94", Value="94"},
            new CBItem(){ Name="95", Value="95"},
            new CBItem(){ Name="96", Value="96"},
            new CBItem(){ Name="97", Value="97"},
            new CBItem(){ Name="98", Value="98"},
            new CBItem(){ Name="99", Value="99"},
            new CBItem(){ Name="100", Value="100"},
        };

        public SpiderNetEaseBlog()
        { 
            AnyItem = new CBItem() { Name = "不限", Value = "any" };
            //初始化窗体
            InitializeComponent();

            //绑定年龄数据
            cb_Age_S.Items.Clear();
            cb_Age_S.Items.Add(AnyItem);
            cb_Age_S.Items.AddRange(AgeItems);
            //默认选择第一个
            cb_Age_S.SelectedIndex = 0;

            //绑定省份信息
            cb_Province.Items.Clear();
            cb_Province.Items.Add(AnyItem);

            //加载城市xml数据
            try
            { 
                string json;
                //打开城市数据文件
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Application.StartupPath + "\\Data\\SpiderList\\NetEaseBlogCity.xml"))
                {
                    //转换成string字符串
                    json = sr.ReadToEnd();
                }

                List<CityListItem> Provinces = JsonConvert.DeserializeObject<List<CityListItem>>(json);

                foreach(CityListItem Item in Provinces)
                {
                    CBItem cb = new CBItem() { Name = Item.Name, Value = Item.Value };
                    cb_Province.Items.Add(cb);
                    ProvinceList.Add(Item);
                }
            }
            catch { }
            
            //默认选择第一个
            cb_Province.SelectedIndex = 0;


            cb_Gender.Items.Clear();
            cb_Gender.Items.Add(AnyItem);
            cb_Gender.Items.Add(new CBItem() { Name = "男", Value = "M"});
            cb_Gender.Items.Add(new CBItem() { Name = "女", Value = "F" });
            //默认选择第一个
            cb_Gender.SelectedIndex = 0;


        }

        public DialogResult ShowDialog(out TNetEaseBlogSetting SpiderSet)
        {
            var Result = base.ShowDialog();

            TNetEaseBlogSetting TempSet = new TNetEaseBlogSetting();

            if (Result == DialogResult.OK)
            {
                TempSet.agerg_F = ((CBItem)cb_Age_S.SelectedItem).Value;
                TempSet.agerg_T = ((CBItem)cb_Age_E.SelectedItem).Value;
                TempSet.sex = ((CBItem)cb_Gender.SelectedItem).Value;
                TempSet.province = ((CBItem)cb_Province.SelectedItem).Value;
                TempSet.city = ((CBItem)cb_City.SelectedItem).Value;
            }

            SpiderSet = TempSet;

            return Result;
        }

        private void cb_Age_S_SelectedIndexChanged(object sender, EventArgs e)
        {
            object[] Items = new object[cb_Age_S.SelectedIndex == 0 ? 100: 101 - cb_Age_S.SelectedIndex];
            Array.Copy(AgeItems, cb_Age_S.SelectedIndex == 0 ? 0 : cb_Age_S.SelectedIndex - 1, Items, 0, cb_Age_S.SelectedIndex == 0 ? 100 : 101 - cb_Age_S.SelectedIndex);

            cb_Age_E.Items.Clear();
            cb_Age_E.Items.Add(AnyItem);
            cb_Age_E.Items.AddRange(Items);
            cb_Age_E.SelectedIndex = 0;
        }

        private void cb_Province_SelectedIndexChanged(object sender, EventArgs e)
        {
            cb_City.Items.Clear();
            cb_City.Items.Add(AnyItem);
            try
            {
                if (cb_Province.SelectedIndex > 0 && cb_Province.SelectedIndex <= ProvinceList.Count)
                {
                    List<CityListItem> CItems = ProvinceList[cb_Province.SelectedIndex - 1].SubItme;

                    foreach(CityListItem SubItem in CItems)
                    {
                        CBItem c = new CBItem() { Name = SubItem.Name, Value = SubItem.Value };

                        cb_City.Items.Add(c);
                    }
                }
            }
            catch { }
            cb_City.SelectedIndex = 0;
        }

        private void btn_Start_Click(object sender, EventArgs e)
        {
            if(cb_Age_S.SelectedIndex < 1 && cb_Age_E.SelectedIndex < 1 && cb_Gender.SelectedIndex < 1 && cb_Province.SelectedIndex < 1 && cb_City.SelectedIndex < 1)
            {
                MsgBox.ShowInfoBox("不能所有条件均为不限");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_Gender = new Label();
            this.lbl_Age = new Label();
            this.lbl_City = new Label();
            this.lbl_Province = new Label();
            this.cb_Gender = new ComboBox();
            this.cb_Age_S = new ComboBox();
            this.cb_City = new ComboBox();
            this.cb_Province = new ComboBox();
            this.cb_Age_E = new ComboBox();
            this.lbl_Age_S = new Label();
            this.btn_Cancel = new Button();
            this.btn_Start = new Button();
            this.SuspendLayout();
            // 
            // lbl_Gender
            // 
            this.lbl_Gender.AutoSize = true;
            this.lbl_Gender.Location = new Point(167, 9);
            this.lbl_Gender.Name = "lbl_Gender";
            this.lbl_Gender.Size = new Size(41, 12);
            this.lbl_Gender.TabIndex = 19;
            this.lbl_Gender.Text = "性别：";
            // 
            // lbl_Age
            // 
            this.lbl_Age.AutoSize = true;
            this.lbl_Age.Location = new Point(12, 9);
            this.lbl_Age.Name = "lbl_Age";
            this.lbl_Age.Size = new Size(41, 12);
            this.lbl_Age.TabIndex = 18;
            this.lbl_Age.Text = "年龄：";
            // 
            // lbl_City
            // 
            this.lbl_City.AutoSize = true;
            this.lbl_City.Location = new Point(167, 47);
            this.lbl_City.Name = "lbl_City";
            this.lbl_City.Size = new Size(41, 12);
            this.lbl_City.TabIndex = 17;
            this.lbl_City.Text = "城市：";
            // 
            // lbl_Province
            // 
            this.lbl_Province.AutoSize = true;
            this.lbl_Province.Location = new Point(12, 47);
            this.lbl_Province.Name = "lbl_Province";
            this.lbl_Province.Size = new Size(41, 12);
            this.lbl_Province.TabIndex = 16;
            this.lbl_Province.Text = "省份：";
            // 
            // cb_Gender
            // 
            this.cb_Gender.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Gender.FormattingEnabled = true;
            this.cb_Gender.Location = new Point(169, 24);
            this.cb_Gender.Name = "cb_Gender";
            this.cb_Gender.Size = new Size(149, 20);
            this.cb_Gender.TabIndex = 15;
            // 
            // cb_Age_S
            // 
            this.cb_Age_S.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Age_S.FormattingEnabled = true;
            this.cb_Age_S.Location = new Point(14, 24);
            this.cb_Age_S.Name = "cb_Age_S";
            this.cb_Age_S.Size = new Size(60, 20);
            this.cb_Age_S.TabIndex = 14;
            this.cb_Age_S.SelectedIndexChanged += new EventHandler(this.cb_Age_S_SelectedIndexChanged);
            // 
            // cb_City
            // 
            this.cb_City.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_City.FormattingEnabled = true;
            this.cb_City.Location = new Point(169, 62);
            this.cb_City.Name = "cb_City";
            this.cb_City.Size = new Size(149, 20);
            this.cb_City.TabIndex = 13;
            // 
            // cb_Province
            // 
            this.cb_Province.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Province.FormattingEnabled = true;
            this.cb_Province.Location = new Point(14, 62);
            this.cb_Province.Name = "cb_Province";
            this.cb_Province.Size = new Size(149, 20);
            this.cb_Province.TabIndex = 12;
            this.cb_Province.SelectedIndexChanged += new EventHandler(this.cb_Province_SelectedIndexChanged);
            // 
            // cb_Age_E
            // 
            this.cb_Age_E.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_Age_E.FormattingEnabled = true;
            this.cb_Age_E.Location = new Point(103, 24);
            this.cb_Age_E.Name = "cb_Age_E";
            this.cb_Age_E.Size = new Size(60, 20);
            this.cb_Age_E.TabIndex = 20;
            // 
            // lbl_Age_S
            // 
            this.lbl_Age_S.AutoSize = true;
            this.lbl_Age_S.Location = new Point(83, 27);
            this.lbl_Age_S.Name = "lbl_Age_S";
            this.lbl_Age_S.Size = new Size(11, 12);
            this.lbl_Age_S.TabIndex = 21;
            this.lbl_Age_S.Text = "-";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(256, 88);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(60, 23);
            this.btn_Cancel.TabIndex = 23;
            this.btn_Cancel.Text = "取消";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // btn_Start
            // 
            this.btn_Start.Location = new Point(169, 88);
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.Size = new Size(60, 23);
            this.btn_Start.TabIndex = 22;
            this.btn_Start.Text = "开始";
            this.btn_Start.UseVisualStyleBackColor = true;
            this.btn_Start.Click += new EventHandler(this.btn_Start_Click);
            // 
            // SpiderNetEaseBlog
            // 
            this.AcceptButton = this.btn_Start;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(330, 120);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Start);
            this.Controls.Add(this.lbl_Age_S);
            this.Controls.Add(this.cb_Age_E);
            this.Controls.Add(this.lbl_Gender);
            this.Controls.Add(this.lbl_Age);
            this.Controls.Add(this.lbl_City);
            this.Controls.Add(this.lbl_Province);
            this.Controls.Add(this.cb_Gender);
            this.Controls.Add(this.cb_Age_S);
            this.Controls.Add(this.cb_City);
            this.Controls.Add(this.cb_Province);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = Resource.AppIcon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpiderNetEaseBlog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "采集设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
