/*
 * Connects the named elements and event handlers declared in MainWindow2's markup to this partial
 * class. The WPF markup loader calls IComponentConnector.Connect once for each connection id while
 * it builds the window, passing the object that id stands for. Each case casts that object to the
 * type it expects, stores it in a field when other members need to reach it, and subscribes the
 * class's handler methods to its events. Many handlers are shared by several elements, such as the
 * icon highlight pair on menu items, ShowTaskDetail on four job lists and TrackListScrollOffset on
 * three scroll viewers, so a change to one of them affects every element it is attached to.
 */
namespace App.Views
{
	public sealed partial class MainWindow2
	{
/// <summary>
/// Each call handles exactly one id. Every case that stores a field or adds a handler returns right
/// away, so it never reaches the assignment after the switch. The casts are direct, so if the
/// markup element for an id is not of the cast type, loading stops with an InvalidCastException.
/// Handlers are added with +=, so a second call with the same id and object would subscribe them
/// again, and each event would then run its handler twice.
/// </summary>
void System.Windows.Markup.IComponentConnector.Connect( int connectionId , object target)
{
switch( connectionId )
{
case 1:
// For id 1 the target is a MainWindow2 instance, and it is kept in sideWindow, so the window-level
// mouse handlers below hang off that object.
sideWindow = (( MainWindow2)(target));
// MouseMove runs RevealWindow on every pointer move over the window, MouseLeave runs HideWindow
// once when the pointer leaves it, and a left press that reaches the window runs CloseOverlay.
sideWindow.MouseMove += new System.Windows.Input.MouseEventHandler(RevealWindow);
sideWindow.MouseLeave += new System.Windows.Input.MouseEventHandler(HideWindow);
sideWindow.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(CloseOverlay);
return;

// Ids 2 and 3 have nothing to store or wire here. Break leaves the switch and falls through to the
// contentLoaded assignment at the end, unlike the cases that return.
case 2:
break;

case 3:
break;

case 4:
// navGrid is stored, and a left press on it runs OnDragMove. The same handler is attached to
// effectCanvas in case 57.
navGrid = ((System.Windows.Controls.Grid)(target));
navGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnDragMove);
return;

case 5:
contentGrid = ((System.Windows.Controls.Grid)(target));
return;

case 6:
(( System.Windows.Controls.Canvas)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnCanvasMouseDown);
return;

case 7:
minimizeButton = ((System.Windows.Controls.Button)(target));
return;

case 8:
navHomeRadio = ((System.Windows.Controls.RadioButton)(target));
// Unchecked fires when IsChecked turns false, for example when another radio button in the same
// group is checked. So ShowFilePanel runs when the user leaves this item, not when they select it.
navHomeRadio.Unchecked += new System.Windows.RoutedEventHandler(ShowFilePanel);
return;

case 9:
closeButton = ((System.Windows.Controls.Button)(target));
closeButton.Click += new System.Windows.RoutedEventHandler(OnShowRenderPanelClick);
return;

case 10:
navToolsRadio = ((System.Windows.Controls.RadioButton)(target));
// navToolsRadio gets four handlers: Click, a left-button-down handler, and a MouseMove/MouseLeave
// pair. MouseMove runs on every pointer move over the radio, and MouseLeave runs once when the
// pointer leaves it.
navToolsRadio.Click += new System.Windows.RoutedEventHandler(ToggleMenuFromRadio);
navToolsRadio.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(HideRadioMenu);
navToolsRadio.MouseMove += new System.Windows.Input.MouseEventHandler(this.OnToolsIconMouseMove);
navToolsRadio.MouseLeave += new System.Windows.Input.MouseEventHandler(this.OnToolsIconMouseLeave);
return;

// Cases 11 to 15 and 17 to 25 each give a MenuItem its own Click handler, plus the shared
// HighlightMenuItemIcon on MouseMove and ResetMenuItemIcon on MouseLeave. Apart from case 23, this
// method keeps no reference to these items, so the shared pair has to work from the sender it is
// given.
case 11:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenHelpClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 12:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenGuideClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 13:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenSupportClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 14:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnShowAboutPanel);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 15:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenForumClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

// Cases 16 and 26 attach only CloseMenuOnRelease to Click. They lack the highlight pair used by
// the neighbouring items, so hovering them leaves their icon unchanged.
case 16:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(CloseMenuOnRelease);
return;

case 17:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(ShowOverviewPage);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 18:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(ShowSettingsPage);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 19:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(ShowDetailPage);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 20:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(ShowLogPage);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 21:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OpenOutputFolder);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 22:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenDownloadsClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

// Unlike the other menu items, this one is also kept in trayShowMenuItem, so members outside its
// handlers can reach it.
case 23:
trayShowMenuItem = ((System.Windows.Controls.MenuItem)(target));
trayShowMenuItem.Click += new System.Windows.RoutedEventHandler(OnTrayShowClick);
trayShowMenuItem.MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
trayShowMenuItem.MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 24:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnOpenAccountClick);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 25:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnShowSettingsPanel);
(( System.Windows.Controls.MenuItem)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(HighlightMenuItemIcon);
(( System.Windows.Controls.MenuItem)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(ResetMenuItemIcon);
return;

case 26:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(CloseMenuOnRelease);
return;

// CloseMenuOnClick is also attached to a Rectangle in case 235. Both are MouseButtonEventHandler
// subscriptions, so the handler's sender may be either a Grid or a Rectangle.
case 27:
(( System.Windows.Controls.Grid)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(CloseMenuOnClick);
return;

// The buttons for ids 28 and 29 are not stored here. ResetSidePanel and ConfirmExit are their only
// link, through Click.
case 28:
(( System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.ResetSidePanel);
return;

case 29:
(( System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.ConfirmExit);
return;

case 30:
// loginBorder is both stored and given a left-button-down handler, so a left press on the border
// runs ExpandWindowOnClick.
loginBorder = ((System.Windows.Controls.Border)(target));
loginBorder.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ExpandWindowOnClick);
return;

case 31:
// Click and MouseDoubleClick are both subscribed, so one double click on this radio runs
// OnNoticeRadioClick as well as OnNoticeRadioDoubleClick.
navNoticeRadio = ((System.Windows.Controls.RadioButton)(target));
navNoticeRadio.Click += new System.Windows.RoutedEventHandler(OnNoticeRadioClick);
navNoticeRadio.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(OnNoticeRadioDoubleClick);
return;

case 32:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(OnNoticeMenuClick);
return;

case 33:
// A left press on any child of loginGrid also reaches HideGridOnClick as it bubbles up, unless a
// child marks the event handled first.
loginGrid = ((System.Windows.Controls.Grid)(target));
loginGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(HideGridOnClick);
return;

case 34:
avatarBorder = ((System.Windows.Controls.Border)(target));
return;

case 35:
userNameText = ((System.Windows.Controls.TextBlock)(target));
return;

case 36:
// SettingsPanel, toolsListBox and the grids stored below get no handlers here; they are only made
// reachable through these fields.
SettingsPanel = ((System.Windows.Controls.Grid)(target));
return;

case 37:
toolsListBox = ((System.Windows.Controls.ListBox)(target));
return;

case 38:
break;

case 39:
break;

case 40:
break;

case 41:
ListPanel = ((System.Windows.Controls.Grid)(target));
return;

case 42:
// PathImage is named without a namespace, so C# resolves it from App.Views or an enclosing
// namespace. The markup element for id 42 must be of that type.
bannerCarousel = ((PathImage)(target));
return;

case 43:
OverlayGrid = ((System.Windows.Controls.Grid)(target));
return;

case 44:
statusDot = ((System.Windows.Shapes.Ellipse)(target));
return;

// Ids 45 and 46 both run OnOpenAccountPageClick, but only the second button is kept, as
// refreshButton.
case 45:
(( System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.OnOpenAccountPageClick);
return;

case 46:
refreshButton = ((System.Windows.Controls.Button)(target));
refreshButton.Click += new System.Windows.RoutedEventHandler(this.OnOpenAccountPageClick);
return;

// Ids 47 and 48 share OnShowRollInfoClick, and only the first radio is kept, as couponsRadio.
case 47:
couponsRadio = ((System.Windows.Controls.RadioButton)(target));
couponsRadio.Click += new System.Windows.RoutedEventHandler(OnShowRollInfoClick);
return;

case 48:
(( System.Windows.Controls.RadioButton)(target)).Click += new System.Windows.RoutedEventHandler(OnShowRollInfoClick);
return;

// Ids 49 to 56 only store radio buttons. No handler is attached to them in this method, so their
// checked state is read through these fields.
case 49:
modelsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 50:
materialsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 51:
texturesRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 52:
lightsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 53:
pluginsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 54:
scriptsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 55:
tutorialsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 56:
othersRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 57:
// effectCanvas shares OnDragMove with navGrid from case 4, so a left press on either element runs
// the same handler with a different sender.
effectCanvas = ((System.Windows.Controls.Canvas)(target));
effectCanvas.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnDragMove);
return;

case 58:
trayTipText = ((System.Windows.Controls.TextBlock)(target));
return;

case 59:
bannerImage = ((System.Windows.Controls.Image)(target));
return;

case 60:
bannerLevelText = ((System.Windows.Controls.TextBlock)(target));
return;

// prevButton and nextButton are stored without any handler in this method, unlike the three
// buttons that follow.
case 61:
prevButton = ((System.Windows.Controls.Button)(target));
return;

case 62:
nextButton = ((System.Windows.Controls.Button)(target));
return;

// Ids 63 to 65 store the pause, restore and cancel buttons, and each gets its own Click handler.
case 63:
pauseButton = ((System.Windows.Controls.Button)(target));
pauseButton.Click += new System.Windows.RoutedEventHandler(OnPauseClick);
return;

case 64:
restoreButton = ((System.Windows.Controls.Button)(target));
restoreButton.Click += new System.Windows.RoutedEventHandler(OnRestoreClick);
return;

case 65:
cancelButton = ((System.Windows.Controls.Button)(target));
cancelButton.Click += new System.Windows.RoutedEventHandler(OnCancelClick);
return;

case 66:
openFolderButton = ((System.Windows.Controls.Button)(target));
return;

case 67:
toolIconImage = ((System.Windows.Controls.Image)(target));
return;

case 68:
levelText = ((System.Windows.Controls.TextBlock)(target));
return;

case 69:
accountCostText = ((System.Windows.Controls.TextBlock)(target));
return;

case 70:
renderCostText = ((System.Windows.Controls.TextBlock)(target));
return;

case 71:
noticeImage = ((System.Windows.Controls.Image)(target));
return;

case 72:
noticeTitleText = ((System.Windows.Controls.TextBlock)(target));
return;

case 73:
ListBorder = ((System.Windows.Controls.Border)(target));
return;

case 74:
ContentFrame = ((System.Windows.Controls.Frame)(target));
return;

case 75:
ErrorBorder = ((System.Windows.Controls.Border)(target));
return;

case 76:
downloadGrid = ((System.Windows.Controls.Grid)(target));
return;

// A ListBox has no ScrollChanged event of its own. AddHandler subscribes to the routed
// ScrollViewer.ScrollChangedEvent, which bubbles up from any ScrollViewer inside the list, so
// TrackPanelScrollOffset runs when that inner viewer scrolls. The two-argument overload skips
// events already marked handled below the list.
case 77:
DeveloperToolsList = ((System.Windows.Controls.ListBox)(target));
DeveloperToolsList.AddHandler( System.Windows.Controls.ScrollViewer.ScrollChangedEvent,  (System.Delegate)(new System.Windows.Controls.ScrollChangedEventHandler(this.TrackPanelScrollOffset)));
return;

// Ids 78 to 84 have nothing to wire here and fall through to the final assignment.
case 78:
break;

case 79:
break;

case 80:
break;

case 81:
break;

case 82:
break;

case 83:
break;

case 84:
break;

case 85:
libraryGrid = ((System.Windows.Controls.Grid)(target));
return;

case 86:
// PreviewMouseWheel tunnels from the window root toward the element under the pointer. So
// ScrollOverviewOnWheel sees the wheel before this ScrollViewer scrolls on the bubbling
// MouseWheel, and it sees it even when the pointer is over a child.
ListScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
ListScrollViewer.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(ScrollOverviewOnWheel);
// ScrollChanged on this viewer goes to IgnoreScrollChange; the other viewers use tracking handlers
// instead.
ListScrollViewer.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(IgnoreScrollChange);
return;

case 87:
optionsPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 88:
pathPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 89:
pathText = ((System.Windows.Controls.TextBlock)(target));
return;

case 90:
ResourceListBox = ((System.Windows.Controls.ListBox)(target));
return;

case 91:
break;

case 92:
break;

case 93:
// A StackPanel has no Click event. PreviewMouseDown tunnels, so ExpandResourceList runs before the
// children under the pointer see the press. It fires for any mouse button, not just the left one.
ResourceMorePanel = ((System.Windows.Controls.StackPanel)(target));
ResourceMorePanel.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ExpandResourceList);
return;

case 94:
// ResourceLoadingPanel and ResourceNoMorePanel are only stored here; other members decide which of
// these list-end panels is visible.
ResourceLoadingPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 95:
ResourceNoMorePanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 96:
trayPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 97:
aboutPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 98:
FavouritesCountText = ((System.Windows.Controls.TextBlock)(target));
return;

case 99:
FavouritesListBox = ((System.Windows.Controls.ListBox)(target));
return;

case 100:
break;

case 101:
break;

case 102:
// FavouritesMorePanel uses the same tunneling PreviewMouseDown pattern as ResourceMorePanel, with
// ExpandFavourites.
FavouritesMorePanel = ((System.Windows.Controls.StackPanel)(target));
FavouritesMorePanel.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(ExpandFavourites);
return;

case 103:
FavouritesLoadingPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 104:
FavouritesNoMorePanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 105:
// failedPanel and emptyPanel are stored without handlers, so they react only to whatever state
// other members set on them.
failedPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 106:
emptyPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 107:
DownloadedCountText = ((System.Windows.Controls.TextBlock)(target));
return;

case 108:
DownloadedListBox = ((System.Windows.Controls.ListBox)(target));
return;

case 109:
break;

case 110:
break;

case 111:
categoryList = ((System.Windows.Controls.ListBox)(target));
return;

case 112:
break;

case 113:
break;

case 114:
break;

case 115:
break;

case 116:
break;

case 117:
balanceGrid = ((System.Windows.Controls.Grid)(target));
return;

case 118:
PanelScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
// PanelScrollViewer subscribes ScrollChanged before PreviewMouseWheel, while ListScrollViewer does
// the reverse. Subscription order on different events does not change when each one fires.
PanelScrollViewer.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.TrackListScrollOffset);
PanelScrollViewer.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ScrollPanelOnWheel);
return;

case 119:
couponListBox = ((System.Windows.Controls.ListBox)(target));
return;

case 120:
break;

case 121:
loadErrorText = ((System.Windows.Controls.TextBlock)(target));
return;

case 122:
couponPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 123:
AllJobsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 124:
RenderingJobsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 125:
RenderedJobsRadio = ((System.Windows.Controls.RadioButton)(target));
return;

case 126:
// ShowTaskDetail is attached to MouseDoubleClick on AllJobsListBox, RenderingJobsListBox,
// RenderedJobsListBox and FoundJobsListBox. It serves all four job lists and receives the
// double-clicked list as its sender.
AllJobsListBox = ((System.Windows.Controls.ListBox)(target));
AllJobsListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ShowTaskDetail);
return;

case 127:
break;

case 128:
break;

case 129:
break;

case 130:
break;

case 131:
break;

case 132:
break;

case 133:
break;

case 134:
break;

case 135:
break;

case 136:
taskPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 137:
RenderingJobsListBox = ((System.Windows.Controls.ListBox)(target));
RenderingJobsListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ShowTaskDetail);
// Only RenderingJobsListBox also handles LostMouseCapture, which is raised when the list stops
// holding mouse capture.
RenderingJobsListBox.LostMouseCapture += new System.Windows.Input.MouseEventHandler(OnRenderingJobsLostCapture);
return;

case 138:
break;

case 139:
break;

case 140:
break;

case 141:
break;

case 142:
break;

case 143:
break;

case 144:
break;

case 145:
break;

case 146:
break;

case 147:
break;

case 148:
titleLabel = ((System.Windows.Controls.Label)(target));
return;

case 149:
subtitleLabel = ((System.Windows.Controls.Label)(target));
return;

case 150:
rollCostLabel = ((System.Windows.Controls.Label)(target));
return;

case 151:
// Ids 151 to 154 store the login, register, logout and wallet buttons, and each gets its own Click
// handler.
loginButton = ((System.Windows.Controls.Button)(target));
loginButton.Click += new System.Windows.RoutedEventHandler(OnLoginClick);
return;

case 152:
registerButton = ((System.Windows.Controls.Button)(target));
registerButton.Click += new System.Windows.RoutedEventHandler(OnRegisterClick);
return;

case 153:
logoutButton = ((System.Windows.Controls.Button)(target));
logoutButton.Click += new System.Windows.RoutedEventHandler(OnLogoutClick);
return;

case 154:
walletButton = ((System.Windows.Controls.Button)(target));
walletButton.Click += new System.Windows.RoutedEventHandler(OnWalletClick);
return;

case 155:
loginPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 156:
RenderedJobsListBox = ((System.Windows.Controls.ListBox)(target));
RenderedJobsListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ShowTaskDetail);
return;

case 157:
break;

case 158:
break;

case 159:
break;

case 160:
break;

case 161:
break;

case 162:
break;

case 163:
break;

case 164:
break;

case 165:
noticeHeaderLabel = ((System.Windows.Controls.Label)(target));
return;

case 166:
noticeBodyLabel = ((System.Windows.Controls.Label)(target));
return;

case 167:
noticeDateLabel = ((System.Windows.Controls.Label)(target));
return;

case 168:
// Ids 168 to 171 store the four notice buttons, each with a separate Click handler for its own
// action.
moreNoticeButton = ((System.Windows.Controls.Button)(target));
moreNoticeButton.Click += new System.Windows.RoutedEventHandler(OnMoreNoticeClick);
return;

case 169:
markReadButton = ((System.Windows.Controls.Button)(target));
markReadButton.Click += new System.Windows.RoutedEventHandler(OnMarkReadClick);
return;

case 170:
clearNoticeButton = ((System.Windows.Controls.Button)(target));
clearNoticeButton.Click += new System.Windows.RoutedEventHandler(OnClearNoticeClick);
return;

case 171:
closeNoticeButton = ((System.Windows.Controls.Button)(target));
closeNoticeButton.Click += new System.Windows.RoutedEventHandler(OnCloseNoticeClick);
return;

case 172:
toolsGrid = ((System.Windows.Controls.Grid)(target));
return;

case 173:
GridScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
// GridScrollViewer gets its own pair, ScrollGridOnWheel and TrackGridScrollOffset, rather than the
// list or panel handlers.
GridScrollViewer.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ScrollGridOnWheel);
GridScrollViewer.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.TrackGridScrollOffset);
return;

case 174:
navAccountRadio = ((System.Windows.Controls.RadioButton)(target));
navAccountRadio.Click += new System.Windows.RoutedEventHandler(OnAccountRadioClick);
return;

case 175:
navBalanceRadio = ((System.Windows.Controls.RadioButton)(target));
navBalanceRadio.Click += new System.Windows.RoutedEventHandler(OnBalanceRadioClick);
return;

case 176:
accountGrid = ((System.Windows.Controls.Grid)(target));
return;

case 177:
toolSearchBox = ((WatermarkTextBox)(target));
return;

case 178:
KitToolsList = ((System.Windows.Controls.ListBox)(target));
// SetPointerInside runs on MouseEnter of KitToolsList, and its counterpart ClearPointerInside runs
// on MouseEnter of walletListBox in case 183. MouseEnter is a direct event that fires once per
// entry, not on every move.
KitToolsList.MouseEnter += new System.Windows.Input.MouseEventHandler(SetPointerInside);
return;

case 179:
break;

case 180:
break;

case 181:
break;

case 182:
break;

case 183:
walletListBox = ((System.Windows.Controls.ListBox)(target));
walletListBox.MouseEnter += new System.Windows.Input.MouseEventHandler(ClearPointerInside);
return;

case 184:
break;

case 185:
break;

case 186:
break;

case 187:
walletPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 188:
jobSearchBox = ((WatermarkTextBox)(target));
return;

case 189:
bonusPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 190:
FoundJobsCountText = ((System.Windows.Controls.TextBlock)(target));
return;

case 191:
FoundJobsListBox = ((System.Windows.Controls.ListBox)(target));
FoundJobsListBox.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(ShowTaskDetail);
return;

case 192:
break;

case 193:
break;

case 194:
break;

case 195:
break;

case 196:
break;

case 197:
break;

case 198:
break;

case 199:
break;

case 200:
break;

case 201:
break;

case 202:
FoundJobsMorePanel = ((System.Windows.Controls.StackPanel)(target));
// FoundJobsMorePanel follows the same PreviewMouseDown pattern as the resource and favourites
// panels, with ExpandFoundJobs.
FoundJobsMorePanel.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(ExpandFoundJobs);
return;

case 203:
FoundJobsLoadingPanel = ((System.Windows.Controls.StackPanel)(target));
return;

case 204:
recommendedToolsGrid = ((System.Windows.Controls.Grid)(target));
return;

case 205:
rechargeScroller = ((System.Windows.Controls.ScrollViewer)(target));
// TrackListScrollOffset is shared by PanelScrollViewer, rechargeScroller and detailScroller.
// ScrollListOnWheel is shared by the last two, while PanelScrollViewer uses ScrollPanelOnWheel.
rechargeScroller.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.TrackListScrollOffset);
rechargeScroller.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ScrollListOnWheel);
return;

case 206:
RecommendedToolsList = ((System.Windows.Controls.ListBox)(target));
return;

case 207:
break;

case 208:
break;

case 209:
break;

case 210:
break;

case 211:
toolHistoryGrid = ((System.Windows.Controls.Grid)(target));
return;

case 212:
detailScroller = ((System.Windows.Controls.ScrollViewer)(target));
detailScroller.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.TrackListScrollOffset);
detailScroller.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ScrollListOnWheel);
return;

case 213:
ToolHistoryList = ((System.Windows.Controls.ListBox)(target));
return;

case 214:
break;

case 215:
break;

case 216:
break;

case 217:
break;

case 218:
break;

case 219:
couponSummaryGrid = ((System.Windows.Controls.Grid)(target));
return;

case 220:
// summaryView, headerView and footerView, in cases 220, 231 and 232, are cast to ItemTemplate,
// which is resolved from this namespace or an enclosing one like PathImage.
summaryView = ((ItemTemplate)(target));
return;

case 221:
summaryTitleText = ((System.Windows.Controls.TextBlock)(target));
return;

case 222:
// A Run is an inline text element rather than a control. Storing it lets code set that piece of
// text directly without rebuilding the whole TextBlock.
summaryTitleRun = ((System.Windows.Documents.Run)(target));
return;

case 223:
summaryValueText = ((System.Windows.Controls.TextBlock)(target));
return;

case 224:
summaryValueRun = ((System.Windows.Documents.Run)(target));
return;

case 225:
summaryNoteText = ((System.Windows.Controls.TextBlock)(target));
return;

case 226:
summaryDateText = ((System.Windows.Controls.TextBlock)(target));
return;

case 227:
summaryTotalText = ((System.Windows.Controls.TextBlock)(target));
return;

case 228:
summaryTotalRun = ((System.Windows.Documents.Run)(target));
return;

case 229:
summaryFooterText = ((System.Windows.Controls.TextBlock)(target));
return;

case 230:
summaryItems = ((System.Windows.Controls.ItemsControl)(target));
return;

case 231:
headerView = ((ItemTemplate)(target));
return;

case 232:
footerView = ((ItemTemplate)(target));
return;

case 233:
headerGrid = ((System.Windows.Controls.Grid)(target));
return;

case 234:
RootGrid = ((System.Windows.Controls.Grid)(target));
return;

case 235:
(( System.Windows.Shapes.Rectangle)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(CloseMenuOnClick);
return;

case 236:
OverlayRectangle = ((System.Windows.Shapes.Rectangle)(target));
return;

case 237:
// SidePanel, ConnectionModePanel and AccountInfoView are types named without a namespace. The
// markup elements for ids 237 to 239 must match them, or the cast fails.
SidePanelHost = ((SidePanel)(target));
return;

case 238:
connectionModePanel = ((ConnectionModePanel)(target));
return;

case 239:
accountInfoView = ((AccountInfoView)(target));
return;

case 240:
updateGrid = ((System.Windows.Controls.Grid)(target));
return;

case 241:
(( System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(OnHidePanelsClick);
return;

case 242:
MaskGrid = ((System.Windows.Controls.Grid)(target));
return;

case 243:
(( System.Windows.Controls.Image)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnOpenSsoPageClick);
return;

case 244:
exitButton = ((System.Windows.Controls.Button)(target));
exitButton.Click += new System.Windows.RoutedEventHandler(OnHidePanelsClick);
return;

case 245:
// trayIcon comes from the Hardcodet.Wpf.TaskbarNotification library and is stored so other members
// can reach the tray icon.
trayIcon = ((Hardcodet.Wpf.TaskbarNotification.TaskbarIcon)(target));
return;

case 246:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(HideLoginPanel);
return;

case 247:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(HideRecommendedToolsPage);
return;

case 248:
(( System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(ShowWelcomePanel);
return;

case 249:
hintGrid = ((System.Windows.Controls.Grid)(target));
return;

case 250:
jobMenuGrid = ((System.Windows.Controls.Grid)(target));
return;

case 251:
jobRestartRadio = ((System.Windows.Controls.RadioButton)(target));
// Ids 251 to 255 store the job action radios and give each its own Click handler. Click fires on
// every click, even on a radio that is already checked, so each action runs whether or not the
// checked state changes.
jobRestartRadio.Click += new System.Windows.RoutedEventHandler(RestartSelectedTask);
return;

case 252:
jobRestartFailedRadio = ((System.Windows.Controls.RadioButton)(target));
jobRestartFailedRadio.Click += new System.Windows.RoutedEventHandler(this.OnRestartFailedFramesClick);
return;

case 253:
jobDownloadRadio = ((System.Windows.Controls.RadioButton)(target));
jobDownloadRadio.Click += new System.Windows.RoutedEventHandler(OnDownloadResultsClick);
return;

case 254:
jobDeleteRadio = ((System.Windows.Controls.RadioButton)(target));
jobDeleteRadio.Click += new System.Windows.RoutedEventHandler(OnDeleteResultClick);
return;

case 255:
jobDetailRadio = ((System.Windows.Controls.RadioButton)(target));
jobDetailRadio.Click += new System.Windows.RoutedEventHandler(this.OnShowTaskDetailClick);
return;
}
// This line runs only for ids whose case ends in break, such as 2, 3 and 78 to 84, or for ids with
// no case. Every case that stores a field or adds a handler returns first, so those calls do not
// set contentLoaded.
this.contentLoaded = true;
}
	}
}
