using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using AddinExpress.OL;


namespace SpamBeeOutlookAddin
{
	[ProgId("SpamBeeOutlookAddin.AddinModule")]
	[Guid("E4BF5BE3-8682-4E27-88E7-F553F82CBF05")]
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imageList1;
    // NOTE: The following procedure is required by Add-in Express
    // It can be modified using Add-in Express Add-in Designer only.
    // Do not modify it using the code editor.

		public override System.ComponentModel.IContainer GetContainer()
		{
			if (components == null)
				components = new System.ComponentModel.Container();
			return components;
		}

		[ComRegisterFunction()] 
		public static void AddinRegister(Type t)
		{
			ADXAddinModule.ADXRegister(t);
		}
		[ComUnregisterFunction()] 
		public static void AddinUnregister(Type t)
		{
			ADXAddinModule.ADXUnregister(t);
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

        // Required by Designer
    internal ADXOlFormsManager regionsFormsManager;
    public ADXOlFormsCollectionItem reportsViews;
    private AddinExpress.MSO.ADXOutlookAppEvents adxOutlookAppEvents1;
    private ADXRibbonTab viewRibbonTab;
    private ADXRibbonGroup adxRibbonGroup2;
    private ADXRibbonButton adxRibbonButton1;
    private ADXRibbonButton adxRibbonButton2;
    private ADXRibbonContextMenu contextMenu;
    private ADXRibbonButton adxRibbonButton3;
    private ADXRibbonMenuSeparator adxRibbonMenuSeparator1;
    private ADXRibbonGroup adxRibbonGroup3;
    private ADXRibbonSplitButton adxRibbonSplitButton1;
    private ADXRibbonMenu adxRibbonMenu2;
    private ADXRibbonButton adxRibbonButton4;
    private ADXRibbonButton adxRibbonButton5;
    private ADXRibbonTab inspectorRibbonTab;
    private ADXRibbonGroup adxRibbonGroup4;
    private ADXRibbonButton adxRibbonButton6;
    private ADXRibbonBox adxRibbonBox1;
    private ADXRibbonTab adxRibbonTab1;
    private ADXRibbonGroup adxRibbonGroup5;
    private ADXRibbonSplitButton adxRibbonSplitButton2;
    private ADXRibbonMenu adxRibbonMenu3;
    private ADXRibbonButton adxRibbonButton7;
    private ADXRibbonButton adxRibbonButton8;
    private ADXOlFormsCollectionItem emlViews;
    private ADXOlFormsCollectionItem phishingAlert;
    internal System.Windows.Forms.NotifyIcon notifyIcon1;
    private System.Windows.Forms.NotifyIcon notifyIcon2;
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpamBeeOutlookAddin.AddinModule));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.regionsFormsManager = new AddinExpress.OL.ADXOlFormsManager(this.components);
      this.reportsViews = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
      this.emlViews = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
      this.phishingAlert = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
      this.adxOutlookAppEvents1 = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
      this.viewRibbonTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonButton2 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.contextMenu = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
      this.adxRibbonMenuSeparator1 = new AddinExpress.MSO.ADXRibbonMenuSeparator(this.components);
      this.adxRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonGroup3 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonSplitButton1 = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
      this.adxRibbonMenu2 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
      this.adxRibbonButton4 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonButton5 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.inspectorRibbonTab = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup4 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonBox1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
      this.adxRibbonButton6 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
      this.adxRibbonGroup5 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
      this.adxRibbonSplitButton2 = new AddinExpress.MSO.ADXRibbonSplitButton(this.components);
      this.adxRibbonMenu3 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
      this.adxRibbonButton7 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.adxRibbonButton8 = new AddinExpress.MSO.ADXRibbonButton(this.components);
      this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
      this.notifyIcon2 = new System.Windows.Forms.NotifyIcon(this.components);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "icon256.png");
      this.imageList1.Images.SetKeyName(1, "icon65.png");
      // 
      // regionsFormsManager
      // 
      this.regionsFormsManager.Items.Add(this.reportsViews);
      this.regionsFormsManager.Items.Add(this.emlViews);
      this.regionsFormsManager.Items.Add(this.phishingAlert);
      this.regionsFormsManager.OnInitialize += new AddinExpress.OL.ADXOlFormsManager.OnComponentInitialize_EventHandler(this.regionsFormsManager_OnInitialize);
      this.regionsFormsManager.OnError += new AddinExpress.OL.ADXOlFormsManager.Error_EventHandler(this.regionsFormsManager_OnError);
      this.regionsFormsManager.SetOwner(this);
      // 
      // reportsViews
      // 
      this.reportsViews.AlwaysShowHeader = true;
      this.reportsViews.Cached = AddinExpress.OL.ADXOlCachingStrategy.None;
      this.reportsViews.CloseButton = true;
      this.reportsViews.DefaultRegionState = AddinExpress.OL.ADXRegionState.Hidden;
      this.reportsViews.Enabled = false;
      this.reportsViews.ExplorerAllowedDropRegions = ((AddinExpress.OL.ADXOlExplorerAllowedDropRegions)((((AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_NORTH | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_EAST)
                  | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_WEST)
                  | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_SOUTH)));
      this.reportsViews.ExplorerItemTypes = AddinExpress.OL.ADXOlExplorerItemTypes.olMailItem;
      this.reportsViews.ExplorerLayout = AddinExpress.OL.ADXOlExplorerLayout.WebViewPane;
      this.reportsViews.FormClassName = "SpamBeeOutlookAddin.reportEmailView";
      this.reportsViews.InspectorAllowedDropRegions = ((AddinExpress.OL.ADXOlInspectorAllowedDropRegions)(((AddinExpress.OL.ADXOlInspectorAllowedDropRegions.NORTH | AddinExpress.OL.ADXOlInspectorAllowedDropRegions.EAST)
                  | AddinExpress.OL.ADXOlInspectorAllowedDropRegions.SOUTH)));
      this.reportsViews.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.inlBanner;
      this.reportsViews.InspectorMode = AddinExpress.OL.ADXOlInspectorMode.Read;
      this.reportsViews.IsDragDropAllowed = true;
      this.reportsViews.IsMinimizedStateAllowed = false;
      this.reportsViews.UseOfficeThemeForBackground = false;
      // 
      // emlViews
      // 
      this.emlViews.AlwaysShowHeader = true;
      this.emlViews.Cached = AddinExpress.OL.ADXOlCachingStrategy.None;
      this.emlViews.CloseButton = true;
      this.emlViews.DefaultRegionState = AddinExpress.OL.ADXRegionState.Hidden;
      this.emlViews.Enabled = false;
      this.emlViews.ExplorerAllowedDropRegions = ((AddinExpress.OL.ADXOlExplorerAllowedDropRegions)((((AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_NORTH | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_EAST)
                  | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_WEST)
                  | AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_SOUTH)));
      this.emlViews.ExplorerItemTypes = AddinExpress.OL.ADXOlExplorerItemTypes.olMailItem;
      this.emlViews.ExplorerLayout = AddinExpress.OL.ADXOlExplorerLayout.WebViewPane;
      this.emlViews.FormClassName = "SpamBeeOutlookAddin.reportEmailView";
      this.emlViews.InspectorAllowedDropRegions = ((AddinExpress.OL.ADXOlInspectorAllowedDropRegions)(((AddinExpress.OL.ADXOlInspectorAllowedDropRegions.NORTH | AddinExpress.OL.ADXOlInspectorAllowedDropRegions.EAST)
                  | AddinExpress.OL.ADXOlInspectorAllowedDropRegions.SOUTH)));
      this.emlViews.InspectorItemTypes = AddinExpress.OL.ADXOlInspectorItemTypes.olMail;
      this.emlViews.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.inlBanner;
      this.emlViews.InspectorMode = AddinExpress.OL.ADXOlInspectorMode.Read;
      this.emlViews.IsDragDropAllowed = true;
      this.emlViews.IsMinimizedStateAllowed = false;
      this.emlViews.UseOfficeThemeForBackground = false;
      // 
      // phishingAlert
      // 
      this.phishingAlert.Cached = AddinExpress.OL.ADXOlCachingStrategy.acsOutlookItemSpecific;
      this.phishingAlert.DefaultRegionState = AddinExpress.OL.ADXRegionState.Hidden;
      this.phishingAlert.ExplorerAllowedDropRegions = ((AddinExpress.OL.ADXOlExplorerAllowedDropRegions)((AddinExpress.OL.ADXOlExplorerAllowedDropRegions.ER_RIBBON)));
      this.phishingAlert.ExplorerItemTypes = AddinExpress.OL.ADXOlExplorerItemTypes.olMailItem;
      this.phishingAlert.ExplorerLayout = AddinExpress.OL.ADXOlExplorerLayout.exlRibbon;
      this.phishingAlert.FormClassName = "SpamBeeOutlookAddin.phishingEmailRibbonView";
      this.phishingAlert.InspectorAllowedDropRegions = ((AddinExpress.OL.ADXOlInspectorAllowedDropRegions)((AddinExpress.OL.ADXOlInspectorAllowedDropRegions.RIBBON)));
      this.phishingAlert.InspectorItemTypes = AddinExpress.OL.ADXOlInspectorItemTypes.olMail;
      this.phishingAlert.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.inlRibbon;
      this.phishingAlert.InspectorMode = AddinExpress.OL.ADXOlInspectorMode.Read;
      this.phishingAlert.IsMinimizedStateAllowed = false;
      this.phishingAlert.Splitter = AddinExpress.OL.ADXOlSplitterBehavior.splDefault;
      this.phishingAlert.UseOfficeThemeForBackground = false;
      // 
      // adxOutlookAppEvents1
      // 

      this.adxOutlookAppEvents1.Quit += new System.EventHandler(this.adxOutlookAppEvents1_Quit);
      this.adxOutlookAppEvents1.InspectorActivate +=
    new AddinExpress.MSO.ADXOlInspector_EventHandler(this.adxOutlookAppEvents1_InspectorActivate);
      this.adxOutlookAppEvents1.ExplorerActivate +=
    new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerActivate);
      this.adxOutlookAppEvents1.ExplorerFolderSwitch +=
    new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerFolderSwitch);
      this.adxOutlookAppEvents1.ExplorerClose +=
    new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerClose);
      this.adxOutlookAppEvents1.ExplorerSelectionChange +=
    new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.adxOutlookAppEvents1_ExplorerSelectionChange);
      this.adxOutlookAppEvents1.PageChange +=
    new AddinExpress.MSO.ADXOlPageChange_EventHandler(this.adxOutlookAppEvents1_PageChange);
      // 
      // viewRibbonTab
      // 
      this.viewRibbonTab.Caption = "adxRibbonTab2";
      this.viewRibbonTab.Controls.Add(this.adxRibbonGroup2);
      this.viewRibbonTab.Id = "adxRibbonTab_911187625e3445579299a1d0848f1cae";
      this.viewRibbonTab.IdMso = "TabView";
      this.viewRibbonTab.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonGroup2
      // 
      this.adxRibbonGroup2.AutoScale = true;
      this.adxRibbonGroup2.Caption = "SPAMBEE";
      this.adxRibbonGroup2.CenterVertically = true;
      this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton1);
      this.adxRibbonGroup2.Controls.Add(this.adxRibbonButton2);
      this.adxRibbonGroup2.Id = "adxRibbonGroup_cc8e8c348e6045969b35735f5ab6a190";
      this.adxRibbonGroup2.Image = 1;
      this.adxRibbonGroup2.ImageList = this.imageList1;
      this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup2.InsertAfterIdMso = "GroupWindow";
      this.adxRibbonGroup2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonGroup2.Shared = true;
      // 
      // adxRibbonButton1
      // 
      this.adxRibbonButton1.Caption = "Your preferences";
      this.adxRibbonButton1.Id = "adxRibbonButton_3b3807772d61490182eeeaf12feca13a";
      this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton1.SuperTip = "SPAMBEE Options";
      this.adxRibbonButton1.OnClick +=
    new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.homeRibbonOptionsButton_OnClick);
      // 
      // adxRibbonButton2
      // 
      this.adxRibbonButton2.Caption = "Your last reports";
      this.adxRibbonButton2.Id = "adxRibbonButton_47eb06f45a7f47ec9ec80054352defa3";
      this.adxRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton2.SuperTip = "List of your last reports to SPAMBEE in the last 10 days";
      this.adxRibbonButton2.OnClick +=
    new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButton2_OnClick);
      // 
      // contextMenu
      // 
      this.contextMenu.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuMailItem",
            "Outlook.Explorer.ContextMenuMultipleItems",
            "Outlook.Mail.Read.ContextMenuMailMoreActions",
            "Outlook.Explorer.ContextMenuGroupHeader",
            "Outlook.Explorer.ContextMenuTableViewColumn",
            "Outlook.Explorer.ContextMenuTableView"});
      this.contextMenu.Controls.Add(this.adxRibbonMenuSeparator1);
      this.contextMenu.Controls.Add(this.adxRibbonButton3);
      this.contextMenu.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      // 
      // adxRibbonMenuSeparator1
      // 
      this.adxRibbonMenuSeparator1.Caption = "adxRibbonMenuSeparator1";
      this.adxRibbonMenuSeparator1.Id = "adxRibbonMenuSeparator_6f0ed4945d8c4ce08802145b934cdcf2";
      this.adxRibbonMenuSeparator1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      // 
      // adxRibbonButton3
      // 
      this.adxRibbonButton3.Caption = "REPORT";
      this.adxRibbonButton3.Id = "adxRibbonButton_3eeb15c7f7194536a7c25fe7ba21306d";
      this.adxRibbonButton3.Image = 1;
      this.adxRibbonButton3.ImageList = this.imageList1;
      this.adxRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton3.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
      this.adxRibbonButton3.SuperTip = "SpamBee - Click here to report to SPAMBEE";
      this.adxRibbonButton3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.contextMenu_Click);
      // 
      // adxRibbonGroup3
      // 
      this.adxRibbonGroup3.AutoScale = true;
      this.adxRibbonGroup3.Caption = "SPAMBEE";
      this.adxRibbonGroup3.CenterVertically = true;
      this.adxRibbonGroup3.Controls.Add(this.adxRibbonSplitButton1);
      this.adxRibbonGroup3.Id = "adxRibbonGroup_cac0d35497f34010aec2ac120c6e4378";
      this.adxRibbonGroup3.ImageList = this.imageList1;
      this.adxRibbonGroup3.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup3.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonGroup3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonGroup3.ScreenTip = "Click on the Report button to report selected email(s)";
      this.adxRibbonGroup3.Shared = true;
      this.adxRibbonGroup3.SuperTip = "Report unsollicited email(s)";
      // 
      // adxRibbonSplitButton1
      // 
      this.adxRibbonSplitButton1.Caption = "Report";
      this.adxRibbonSplitButton1.Controls.Add(this.adxRibbonMenu2);
      this.adxRibbonSplitButton1.Id = "adxRibbonSplitButton_8d3c704745b84142aca6c04102adcf8c";
      this.adxRibbonSplitButton1.Image = 1;
      this.adxRibbonSplitButton1.ImageList = this.imageList1;
      this.adxRibbonSplitButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonSplitButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonSplitButton1.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      // 
      // adxRibbonMenu2
      // 
      this.adxRibbonMenu2.Caption = "adxRibbonMenu1";
      this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton4);
      this.adxRibbonMenu2.Controls.Add(this.adxRibbonButton5);
      this.adxRibbonMenu2.Glyph = SpamBeeOutlookAddin.Properties.Resources.icon256;
      this.adxRibbonMenu2.Id = "adxRibbonMenu_606047b20be74cf2b8915ea7b2d8a5fa";
      this.adxRibbonMenu2.ImageList = this.imageList1;
      this.adxRibbonMenu2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonMenu2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonMenu2.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      // 
      // adxRibbonButton4
      // 
      this.adxRibbonButton4.Caption = "Options";
      this.adxRibbonButton4.Id = "adxRibbonButton_3f6394086cee4da99d494fc69aed24a2";
      this.adxRibbonButton4.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonButton5
      // 
      this.adxRibbonButton5.Caption = "Your last reports";
      this.adxRibbonButton5.Id = "adxRibbonButton_1cf12473c9a94b1ba625c3d78211ed2e";
      this.adxRibbonButton5.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // inspectorRibbonTab
      // 
      this.inspectorRibbonTab.Caption = "SPAMBEE";
      this.inspectorRibbonTab.Controls.Add(this.adxRibbonGroup4);
      this.inspectorRibbonTab.Id = "adxRibbonTab_901633cb905141dda1aad589bd7fddf4";
      this.inspectorRibbonTab.IdMso = "TabReadMessage";
      this.inspectorRibbonTab.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      // 
      // adxRibbonGroup4
      // 
      this.adxRibbonGroup4.AutoScale = true;
      this.adxRibbonGroup4.Caption = "SPAMBEE";
      this.adxRibbonGroup4.CenterVertically = true;
      this.adxRibbonGroup4.Controls.Add(this.adxRibbonBox1);
      this.adxRibbonGroup4.Id = "adxRibbonGroup_cac0d35497f34010aec2ac120c6e4378";
      this.adxRibbonGroup4.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup4.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonGroup4.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      this.adxRibbonGroup4.ScreenTip = "Click on the Report button to report selected email(s)";
      this.adxRibbonGroup4.Shared = true;
      this.adxRibbonGroup4.SuperTip = "Report unsollicited email(s)";
      // 
      // adxRibbonBox1
      // 
      this.adxRibbonBox1.Controls.Add(this.adxRibbonButton6);
      this.adxRibbonBox1.Id = "adxRibbonBox_8bb4065720d04d779534b2b2b651ce93";
      this.adxRibbonBox1.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonBox1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      // 
      // adxRibbonButton6
      // 
      this.adxRibbonButton6.Caption = "REPORT";
      this.adxRibbonButton6.Description = "Report button in the Inspector ribbon";
      this.adxRibbonButton6.Id = "adxRibbonButton_358da84e3a3d4c318c35c758abcfdf1a";
      this.adxRibbonButton6.Image = 1;
      this.adxRibbonButton6.ImageList = this.imageList1;
      this.adxRibbonButton6.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton6.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonButton6.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookMailRead;
      this.adxRibbonButton6.ScreenTip = "Click here to report";
      this.adxRibbonButton6.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonButton6.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.homeRibbonReportButton_click);
      // 
      // adxRibbonTab1
      // 
      this.adxRibbonTab1.Caption = "adxRibbonTab1";
      this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup5);
      this.adxRibbonTab1.Id = "adxRibbonTab_7eb1521e84ea4967858ab8e160b82ca1";
      this.adxRibbonTab1.IdMso = "TabMail";
      this.adxRibbonTab1.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonGroup5
      // 
      this.adxRibbonGroup5.Caption = "SPAMBEE";
      this.adxRibbonGroup5.CenterVertically = true;
      this.adxRibbonGroup5.Controls.Add(this.adxRibbonSplitButton2);
      this.adxRibbonGroup5.Id = "adxRibbonGroup_a0b0210a2bbd486a9ba9daa7eb5fbc96";
      this.adxRibbonGroup5.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonGroup5.InsertAfterIdMso = "GroupMailDelete";
      this.adxRibbonGroup5.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      // 
      // adxRibbonSplitButton2
      // 
      this.adxRibbonSplitButton2.Caption = "REPORT";
      this.adxRibbonSplitButton2.Controls.Add(this.adxRibbonMenu3);
      this.adxRibbonSplitButton2.Description = "Main ribbon report button";
      this.adxRibbonSplitButton2.Id = "adxRibbonSplitButton_5d986796c09a4dd697b73ff972f6fa27";
      this.adxRibbonSplitButton2.Image = 1;
      this.adxRibbonSplitButton2.ImageList = this.imageList1;
      this.adxRibbonSplitButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonSplitButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonSplitButton2.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      this.adxRibbonSplitButton2.SuperTip = "SpamBee - Click here to report to SPAMBEE";
      this.adxRibbonSplitButton2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.homeRibbonReportButton_click);
      // 
      // adxRibbonMenu3
      // 
      this.adxRibbonMenu3.Caption = "adxRibbonMenu3";
      this.adxRibbonMenu3.Controls.Add(this.adxRibbonButton7);
      this.adxRibbonMenu3.Controls.Add(this.adxRibbonButton8);
      this.adxRibbonMenu3.Id = "adxRibbonMenu_04e98a6d29e243b2a64a977a4b09aee8";
      this.adxRibbonMenu3.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonMenu3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonMenu3.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
      // 
      // adxRibbonButton7
      // 
      this.adxRibbonButton7.Caption = "SPAMBEE Options";
      this.adxRibbonButton7.Description = "Menu under main ribbon button for opening settings window";
      this.adxRibbonButton7.Id = "adxRibbonButton_77313afaf3f34ff087728a25b919544e";
      this.adxRibbonButton7.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton7.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton7.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.homeRibbonOptionsButton_OnClick);
      // 
      // adxRibbonButton8
      // 
      this.adxRibbonButton8.Caption = "Your last reports to SPAMBEE";
      this.adxRibbonButton8.Description = "Menu under main ribbon button for opening last reports list";
      this.adxRibbonButton8.Id = "adxRibbonButton_9348db3bbe9a452f8846b29aa0147586";
      this.adxRibbonButton8.ImageTransparentColor = System.Drawing.Color.Transparent;
      this.adxRibbonButton8.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
      this.adxRibbonButton8.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButton2_OnClick);
      // 
      // notifyIcon1
      // 
      this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      this.notifyIcon1.BalloonTipText = "BallonTipText";
      this.notifyIcon1.BalloonTipTitle = "BallonTipTitle";
      this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
      this.notifyIcon1.Text = "Text of the notification";
      this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
      this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
      this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
      this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
      this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
      // 
      // notifyIcon2
      // 
      this.notifyIcon2.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      this.notifyIcon2.BalloonTipText = "A new version of SPAMBEE is available";
      this.notifyIcon2.BalloonTipTitle = "SPAMBEE";
      this.notifyIcon2.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon2.Icon")));
      this.notifyIcon2.Text = "A new version of SPAMBEE is available";
      this.notifyIcon2.BalloonTipClicked += new System.EventHandler(this.notifyIcon2_BalloonTipClicked);
      this.notifyIcon2.Click += new System.EventHandler(this.notifyIcon2_Click);
      this.notifyIcon2.DoubleClick += new System.EventHandler(this.notifyIcon2_DoubleClick);
      this.notifyIcon2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon2_MouseClick);
      // 
      // AddinModule
      // 
      this.AddinName = "SpamBeeOutlookAddin";
      this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
      this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
      this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
      this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);

    }
  }
}
