/*
 * Shows one customer's contacts in a data grid and lets the user page through them, search them,
 * add, view, edit and delete them against a REST service. The constructor stores the customer id
 * and starts LoadDuLieuLienHe. That method fetches the unpaged list into LstLienHe, the master
 * copy that the search filters, and writes the server's total into textTongSoDong. The pager
 * handlers read the page size from cboPhanTrang, shift the three page labels textPage1 to
 * textPage3, recompute TongSoTrang from that total, and refill lstLienHe2 from listContactCustomer
 * with page and limit. TTLH follows the grid selection and feeds delete and the add and edit
 * forms, whose content, like the detail form's, is moved into pnlHienThi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AppCRM.Properties;
using AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang;
using AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang.ThemMoiLienHe;
using Newtonsoft.Json;
using RestSharp;

namespace AppCRM.Views.KhachHang.DanhSachKhachHang.ChiTietKhachHang
{
	public partial class frmLienHe : Window
	{
		/// <summary>
		/// The 1-based number of the grid row loaded most recently. dgv_LoadingRow overwrites it on
		/// every row, so it holds whichever row the grid realized last, not a count of rows.
		/// </summary>
		public string DongCuoi;

		/// <summary>
		/// Backing field for TTLH, the contact selected in the grid. dgv_SelectionChanged replaces
		/// it, and it becomes null when the selection is cleared, which btnXoa_Click checks before
		/// deleting.
		/// </summary>
		private clsLienHe.Datum _TTLH = new clsLienHe.Datum();

		/// <summary>
		/// Master list, filled only by LoadDuLieuLienHe from the unpaged request. The search
		/// filters it and the edit path looks contacts up in it; the paging handlers never add to
		/// it.
		/// </summary>
		private List<clsLienHe.Datum> _lstLienHe = new List<clsLienHe.Datum>();

		/// <summary>
		/// Rows of the page on display. Each paging handler swaps in a new list, fills it and binds
		/// the grid to it directly, while the search clears and refills it in place. Its Count
		/// drives the stt numbering, so a new list makes numbering restart at 1.
		/// </summary>
		public List<clsLienHe.Datum> lstLienHe2 = new List<clsLienHe.Datum>();

		/// <summary>
		/// Customer id from the constructor, appended to every listContactCustomer query as
		/// id_customer.
		/// </summary>
		private string IdMaKhachHang = "";

		/// <summary>
		/// Page count derived from textTongSoDong and the chosen page size, rounded up. Only
		/// btnPage3 and btnCuoi recompute it, and it is 0 until one of them runs.
		/// </summary>
		private int TongSoTrang = 0;

		private List<int> LietKeTrang = new List<int>();

		/// <summary>
		/// Contact id that btnChinhSua_Click matches against contact_id to choose which contact's
		/// phones and social networks go into the clsBien lists. No code in this class assigns it.
		/// </summary>
		public string IDLienHe = "";

		private List<string> _Stt = new List<string>();

		
		/// <summary>
		/// Public access to the master list _lstLienHe. Replacing it also changes what the search
		/// and the edit path read, but not what the grid shows until ItemsSource is assigned again.
		/// </summary>
		public List<clsLienHe.Datum> LstLienHe
		{
			get
			{
				return _lstLienHe;
			}
			set
			{
				_lstLienHe = value;
			}
		}

		
		/// <summary>
		/// Public access to the selected contact. The add and edit forms receive this value when
		/// they are created.
		/// </summary>
		public clsLienHe.Datum TTLH
		{
			get
			{
				return _TTLH;
			}
			set
			{
				_TTLH = value;
			}
		}

		
		public List<string> Stt
		{
			get
			{
				return _Stt;
			}
			set
			{
				_Stt = value;
			}
		}

		/// <summary>
		/// Makes the window its own DataContext so bindings in its markup resolve against its
		/// public members. It stores the id before loading, because LoadDuLieuLienHe builds its
		/// query from IdMaKhachHang.
		/// </summary>
		public frmLienHe(string IdKhachHang)
		{
			InitializeComponent();
			DataContext = this;
			IdMaKhachHang = IdKhachHang;
			// LoadDuLieuLienHe is async void, so it runs only up to its first await and then the
			// constructor continues. The grid fills later, on the UI thread, when the reply
			// arrives.
			LoadDuLieuLienHe();
			// Page 1 starts highlighted, the same state btnDau restores together with the labels
			// 1, 2, 3.
			btnPage1.Background = Brushes.BlueViolet;
			// Empties the shared social-network name list so this window starts without names left
			// from an earlier contact.
			clsBien.listMangXaHoi.Clear();
		}

		/// <summary>
		/// Fetches every contact of the customer without page or limit parameters and appends each
		/// one to both LstLienHe and lstLienHe2. The method only adds, so a caller that wants a
		/// fresh set clears those lists first, as btnXoa_Click does.
		/// </summary>
		private async void LoadDuLieuLienHe()
		{
			// A new HttpClient per call, disposed when the block ends; every request handler in
			// this window follows the same pattern.
			using (HttpClient client = new HttpClient())
			{
				try
				{
					// The token from user settings is sent as the raw Authorization header value;
					// no scheme is added here.
					client.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
					string url = Properties.Resources.URL + "listContactCustomer?id_customer=" + IdMaKhachHang;
					// Awaiting returns control to the caller (the constructor or btnXoa_Click) and
					// resumes on the UI thread, which is why the control updates below are
					// allowed.
					HttpResponseMessage kq = await client.GetAsync(url);
					// The body is read as text and parsed into clsLienHe.Root without checking the
					// status code. An error reply therefore shows up only as missing data or as a
					// parse exception.
					clsLienHe.Root receiveInfo = JsonConvert.DeserializeObject<clsLienHe.Root>(await kq.Content.ReadAsStringAsync());
					// A reply without data leaves the grid and total unchanged. Any exception,
					// including a null receiveInfo, is shown to the user.
					if (receiveInfo.data != null)
					{
						// This is the total reported by the server, not the number of rows
						// received. btnPage3 and btnCuoi parse this text to count pages, so it
						// must stay an integer.
						textTongSoDong.Text = receiveInfo.total.ToString();
						foreach (clsLienHe.Datum data in receiveInfo.data)
						{
							LstLienHe.Add(data);
							// The same objects also go into lstLienHe2, which the search later
							// clears and refills.
							lstLienHe2.Add(data);
							int i;
							// The inner loop runs up to the list's current Count and leaves stt at
							// that last value, so each row ends with its 1-based position. For
							// example, after the third item is added, Count is 3, the loop writes
							// "1", "2", "3", and stt ends as "3".
							for (i = 1; i <= lstLienHe2.Count; i++)
							{
								data.stt = i.ToString();
							}
						}
						// ToList binds a copy, so later changes to LstLienHe do not alter the grid
						// until ItemsSource is assigned again.
						dgv.ItemsSource = LstLienHe.ToList();
					}
				}
				catch (Exception ex)
				{
					// Network failures, unreadable JSON and a null reply all end here as a message
					// box. The lists keep whatever was added before the failure.
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Opens the add-contact form inside this window. The three shared clsBien lists are
		/// cleared first, so nothing gathered for an earlier edit remains in them when the form is
		/// built.
		/// </summary>
		private void btnThemMoiLienHe_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			clsBien.listSDT.Clear();
			clsBien.listMangXaHoi.Clear();
			clsBien.listIDMangXaHoi.Clear();
			// The form gets the add title, the current selection TTLH (which is null when no row
			// is selected) and the customer id.
			frmThemMoiLienHe frmThemMoiLienHe = new frmThemMoiLienHe("Thêm mới liên hệ", TTLH, IdMaKhachHang);
			// pnlHienThi holds one embedded form at a time, so whatever it showed before is
			// removed.
			pnlHienThi.Children.Clear();
			// A WPF element can have only one logical parent. The form's Content is therefore
			// taken and the form's Content set to null, detaching it before it is added to
			// pnlHienThi; adding it while it is still attached throws InvalidOperationException.
			object content = frmThemMoiLienHe.Content;
			frmThemMoiLienHe.Content = null;
			// The emptied window is closed, since only its content is used from here on.
			frmThemMoiLienHe.Close();
			pnlHienThi.Children.Add(content as UIElement);
		}

		/// <summary>
		/// Opens the detail form for the grid's selected row, cast straight from SelectedItem. With
		/// nothing selected, the form receives null.
		/// </summary>
		private void textHoVaTen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			clsLienHe.Datum datum = (clsLienHe.Datum)dgv.SelectedItem;
			frmChiTietLienHe frmChiTietLienHe = new frmChiTietLienHe(datum);
			pnlHienThi.Children.Clear();
			// Same detach-and-host steps as the add path: take the content, detach it, then place
			// it in the emptied panel.
			object content = frmChiTietLienHe.Content;
			frmChiTietLienHe.Content = null;
			// As in the add and edit paths, the donor window is closed once its content is taken.
			frmChiTietLienHe.Close();
			pnlHienThi.Children.Add(content as UIElement);
		}

		/// <summary>
		/// Returns to page 1. It resets the labels to 1, 2, 3, highlights the first button, hides
		/// btnDau and btnLui1, shows btnCuoi and btnLen1, then loads page 1 with the limit chosen
		/// in cboPhanTrang. If the combo text matches none of the five sizes, the labels and
		/// buttons still reset but the grid keeps its rows.
		/// </summary>
		private void btnDau_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			btnDau.Visibility = Visibility.Hidden;
			btnLui1.Visibility = Visibility.Hidden;
			btnCuoi.Visibility = Visibility.Visible;
			btnLen1.Visibility = Visibility.Visible;
			textPage1.Text = "1";
			textPage2.Text = "2";
			textPage3.Text = "3";
			btnPage1.Background = Brushes.BlueViolet;
			btnPage2.Background = Brushes.White;
			btnPage3.Background = Brushes.White;
			// A fresh list makes stt numbering restart at 1. The previous page's list, still bound
			// to the grid, is left untouched until the new one is assigned.
			lstLienHe2 = new List<clsLienHe.Datum>();
			// The five branches differ only in the limit sent, 10, 20, 30, 40 or 50. Each repeats
			// the highlight and visibility settings already made above, so the outcome is the same
			// in every branch.
			if (cboPhanTrang.Text == "10 bản ghi trên trang")
			{
				btnDau.Visibility = Visibility.Hidden;
				btnLui1.Visibility = Visibility.Hidden;
				btnPage1.Background = Brushes.BlueViolet;
				btnPage2.Background = Brushes.White;
				btnPage3.Background = Brushes.White;
				try
				{
					using (HttpClient httpClient = new HttpClient())
					{
						// Page 1 is fixed in the query; the labels were reset above, so they match
						// what is loaded.
						string uriString = Properties.Resources.URL + "listContactCustomer?page=1&limit=10&id_customer=" + IdMaKhachHang;
						httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						// Each Result waits synchronously for the reply and its body, so the
						// handler returns only after the grid is filled or the failure is reported
						// below.
						clsLienHe.Root root = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient.GetAsync(uriString).Result.Content.ReadAsStringAsync().Result);
						// Only a null root is skipped. A reply whose data is null throws in the
						// foreach, and the catch reports it.
						if (root != null)
						{
							foreach (clsLienHe.Datum data in root.data)
							{
								lstLienHe2.Add(data);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data.stt = i.ToString();
								}
							}
							// The grid is bound to lstLienHe2 itself rather than a copy, unlike
							// the initial load and the search.
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex2)
				{
					MessageBox.Show(ex2.Message);
				}
			}
			else if (cboPhanTrang.Text == "20 bản ghi trên trang")
			{
				btnPage1.Background = Brushes.BlueViolet;
				btnPage2.Background = Brushes.White;
				btnPage3.Background = Brushes.White;
				btnLui1.Visibility = Visibility.Hidden;
				btnDau.Visibility = Visibility.Hidden;
				try
				{
					using (HttpClient httpClient2 = new HttpClient())
					{
						// Same page-1 request with a limit of 20.
						string uriString2 = Properties.Resources.URL + "listContactCustomer?page=1&limit=20&id_customer=" + IdMaKhachHang;
						httpClient2.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root2 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient2.GetAsync(uriString2).Result.Content.ReadAsStringAsync().Result);
						if (root2 != null)
						{
							foreach (clsLienHe.Datum data2 in root2.data)
							{
								lstLienHe2.Add(data2);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data2.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex3)
				{
					MessageBox.Show(ex3.Message);
				}
			}
			else if (cboPhanTrang.Text == "30 bản ghi trên trang")
			{
				btnPage1.Background = Brushes.BlueViolet;
				btnPage2.Background = Brushes.White;
				btnPage3.Background = Brushes.White;
				btnDau.Visibility = Visibility.Hidden;
				btnLui1.Visibility = Visibility.Hidden;
				try
				{
					using (HttpClient httpClient3 = new HttpClient())
					{
						// Same page-1 request with a limit of 30.
						string uriString3 = Properties.Resources.URL + "listContactCustomer?page=1&limit=30&id_customer=" + IdMaKhachHang;
						httpClient3.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root3 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient3.GetAsync(uriString3).Result.Content.ReadAsStringAsync().Result);
						if (root3 != null)
						{
							foreach (clsLienHe.Datum data3 in root3.data)
							{
								lstLienHe2.Add(data3);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data3.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex4)
				{
					MessageBox.Show(ex4.Message);
				}
			}
			else if (cboPhanTrang.Text == "40 bản ghi trên trang")
			{
				btnPage1.Background = Brushes.BlueViolet;
				btnPage2.Background = Brushes.White;
				btnPage3.Background = Brushes.White;
				btnLui1.Visibility = Visibility.Hidden;
				btnDau.Visibility = Visibility.Hidden;
				try
				{
					using (HttpClient httpClient4 = new HttpClient())
					{
						// Same page-1 request with a limit of 40.
						string uriString4 = Properties.Resources.URL + "listContactCustomer?page=1&limit=40&id_customer=" + IdMaKhachHang;
						httpClient4.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root4 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient4.GetAsync(uriString4).Result.Content.ReadAsStringAsync().Result);
						if (root4 != null)
						{
							foreach (clsLienHe.Datum data4 in root4.data)
							{
								lstLienHe2.Add(data4);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data4.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex5)
				{
					MessageBox.Show(ex5.Message);
				}
			}
			else if (cboPhanTrang.Text == "50 bản ghi trên trang")
			{
				btnPage1.Background = Brushes.BlueViolet;
				btnPage2.Background = Brushes.White;
				btnPage3.Background = Brushes.White;
				btnDau.Visibility = Visibility.Hidden;
				btnLui1.Visibility = Visibility.Hidden;
				try
				{
					using (HttpClient httpClient5 = new HttpClient())
					{
						// Same page-1 request with a limit of 50, the largest size the combo
						// offers here.
						string uriString5 = Properties.Resources.URL + "listContactCustomer?page=1&limit=50&id_customer=" + IdMaKhachHang;
						httpClient5.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root5 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient5.GetAsync(uriString5).Result.Content.ReadAsStringAsync().Result);
						if (root5 != null)
						{
							foreach (clsLienHe.Datum data5 in root5.data)
							{
								lstLienHe2.Add(data5);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data5.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex6)
				{
					MessageBox.Show(ex6.Message);
				}
			}
		}

		/// <summary>
		/// Handles a click on the left page button. If its label is above 1, all three labels drop
		/// by one and the page now on the middle button, the one just clicked, is loaded and
		/// highlighted. For example, labels 4, 5, 6 become 3, 4, 5 and page 4 is fetched. If the
		/// label is 1, page 1 is loaded and the back buttons are hidden. btnCuoi and btnLen1 are
		/// shown in every case.
		/// </summary>
		private void btnPage1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// New page list, so stt numbering starts again at 1 for the rows this click loads.
			lstLienHe2 = new List<clsLienHe.Datum>();
			btnCuoi.Visibility = Visibility.Visible;
			btnLen1.Visibility = Visibility.Visible;
			if (cboPhanTrang.Text == "10 bản ghi trên trang")
			{
				// The label is compared as text, so only exactly "1" counts as the first page.
				if (textPage1.Text != "1")
				{
					// int.Parse needs each label to hold an integer. These parses sit outside the
					// try, so a non-numeric label is not caught here.
					textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
					textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
					textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					// Once the window has moved past page 1, the controls for going back are shown
					// again.
					btnDau.Visibility = Visibility.Visible;
					btnLui1.Visibility = Visibility.Visible;
					try
					{
						using (HttpClient httpClient = new HttpClient())
						{
							// The middle label, already decremented, names the page to request.
							string uriString = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&id_customer=" + IdMaKhachHang;
							httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient.GetAsync(uriString).Result.Content.ReadAsStringAsync().Result);
							if (root != null)
							{
								foreach (clsLienHe.Datum data in root.data)
								{
									lstLienHe2.Add(data);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex2)
					{
						MessageBox.Show(ex2.Message);
					}
				}
				else
				{
					btnDau.Visibility = Visibility.Hidden;
					btnLui1.Visibility = Visibility.Hidden;
					btnPage1.Background = Brushes.BlueViolet;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient2 = new HttpClient())
						{
							// Label "1" means the window is already at the start, so page 1 is
							// requested directly.
							string uriString2 = Properties.Resources.URL + "listContactCustomer?page=1&limit=10&id_customer=" + IdMaKhachHang;
							httpClient2.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root2 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient2.GetAsync(uriString2).Result.Content.ReadAsStringAsync().Result);
							if (root2 != null)
							{
								foreach (clsLienHe.Datum data2 in root2.data)
								{
									lstLienHe2.Add(data2);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data2.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex3)
					{
						MessageBox.Show(ex3.Message);
					}
				}
			}
			// These size checks are separate ifs rather than else-ifs. The combo text can equal at
			// most one size, so at most one branch runs.
			if (cboPhanTrang.Text == "20 bản ghi trên trang")
			{
				if (textPage1.Text != "1")
				{
					textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
					textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
					textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient3 = new HttpClient())
						{
							// Page taken from the shifted middle label, limit 20.
							string uriString3 = Properties.Resources.URL + $"listContactCustomer?page={textPage2.Text}&limit=20&id_customer={IdMaKhachHang}";
							httpClient3.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root3 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient3.GetAsync(uriString3).Result.Content.ReadAsStringAsync().Result);
							if (root3 != null)
							{
								foreach (clsLienHe.Datum data3 in root3.data)
								{
									lstLienHe2.Add(data3);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data3.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex4)
					{
						MessageBox.Show(ex4.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.BlueViolet;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.White;
					btnLui1.Visibility = Visibility.Hidden;
					btnDau.Visibility = Visibility.Hidden;
					try
					{
						using (HttpClient httpClient4 = new HttpClient())
						{
							// Window already at the start at 20 per page, so page 1 is loaded.
							string uriString4 = Properties.Resources.URL + "listContactCustomer?page=1&limit=20&id_customer=" + IdMaKhachHang;
							httpClient4.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root4 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient4.GetAsync(uriString4).Result.Content.ReadAsStringAsync().Result);
							if (root4 != null)
							{
								foreach (clsLienHe.Datum data4 in root4.data)
								{
									lstLienHe2.Add(data4);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data4.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex5)
					{
						MessageBox.Show(ex5.Message);
					}
				}
			}
			if (cboPhanTrang.Text == "30 bản ghi trên trang")
			{
				if (textPage1.Text != "1")
				{
					textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
					textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
					textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient5 = new HttpClient())
						{
							// Page taken from the shifted middle label, limit 30.
							string uriString5 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=30&id_customer=" + IdMaKhachHang;
							httpClient5.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root5 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient5.GetAsync(uriString5).Result.Content.ReadAsStringAsync().Result);
							if (root5 != null)
							{
								foreach (clsLienHe.Datum data5 in root5.data)
								{
									lstLienHe2.Add(data5);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data5.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex6)
					{
						MessageBox.Show(ex6.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.BlueViolet;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.White;
					btnDau.Visibility = Visibility.Hidden;
					btnLui1.Visibility = Visibility.Hidden;
					try
					{
						using (HttpClient httpClient6 = new HttpClient())
						{
							// Window already at the start at 30 per page, so page 1 is loaded.
							string uriString6 = Properties.Resources.URL + "listContactCustomer?page=1&limit=30&id_customer=" + IdMaKhachHang;
							httpClient6.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root6 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient6.GetAsync(uriString6).Result.Content.ReadAsStringAsync().Result);
							if (root6 != null)
							{
								foreach (clsLienHe.Datum data6 in root6.data)
								{
									lstLienHe2.Add(data6);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data6.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex7)
					{
						MessageBox.Show(ex7.Message);
					}
				}
			}
			if (cboPhanTrang.Text == "40 bản ghi trên trang")
			{
				if (textPage1.Text != "1")
				{
					textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
					textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
					textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient7 = new HttpClient())
						{
							// Page taken from the shifted middle label, limit 40.
							string uriString7 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=40&id_customer=" + IdMaKhachHang;
							httpClient7.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root7 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient7.GetAsync(uriString7).Result.Content.ReadAsStringAsync().Result);
							if (root7 != null)
							{
								foreach (clsLienHe.Datum data7 in root7.data)
								{
									lstLienHe2.Add(data7);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data7.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex8)
					{
						MessageBox.Show(ex8.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.BlueViolet;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.White;
					btnLui1.Visibility = Visibility.Hidden;
					btnDau.Visibility = Visibility.Hidden;
					try
					{
						using (HttpClient httpClient8 = new HttpClient())
						{
							// Window already at the start at 40 per page, so page 1 is loaded.
							string uriString8 = Properties.Resources.URL + "listContactCustomer?page=1&limit=40&id_customer=" + IdMaKhachHang;
							httpClient8.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root8 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient8.GetAsync(uriString8).Result.Content.ReadAsStringAsync().Result);
							if (root8 != null)
							{
								foreach (clsLienHe.Datum data8 in root8.data)
								{
									lstLienHe2.Add(data8);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data8.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex9)
					{
						MessageBox.Show(ex9.Message);
					}
				}
			}
			// The 50-per-page case is written as an early return: any other combo text ends the
			// handler here.
			if (!(cboPhanTrang.Text == "50 bản ghi trên trang"))
			{
				return;
			}
			if (textPage1.Text != "1")
			{
				textPage1.Text = (int.Parse(textPage1.Text) - 1).ToString();
				textPage2.Text = (int.Parse(textPage2.Text) - 1).ToString();
				textPage3.Text = (int.Parse(textPage3.Text) - 1).ToString();
				btnPage1.Background = Brushes.White;
				btnPage2.Background = Brushes.BlueViolet;
				btnPage3.Background = Brushes.White;
				try
				{
					using (HttpClient httpClient9 = new HttpClient())
					{
						// Page taken from the shifted middle label, limit 50.
						string uriString9 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=50&id_customer=" + IdMaKhachHang;
						httpClient9.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root9 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient9.GetAsync(uriString9).Result.Content.ReadAsStringAsync().Result);
						if (root9 != null)
						{
							foreach (clsLienHe.Datum data9 in root9.data)
							{
								lstLienHe2.Add(data9);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data9.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
					// Returns after the shifted-window request so that the page-1 request below is
					// skipped.
					return;
				}
				catch (Exception ex10)
				{
					MessageBox.Show(ex10.Message);
					return;
				}
			}
			// Reached only when the left label is "1" at 50 per page.
			btnPage1.Background = Brushes.BlueViolet;
			btnPage2.Background = Brushes.White;
			btnPage3.Background = Brushes.White;
			btnDau.Visibility = Visibility.Hidden;
			btnLui1.Visibility = Visibility.Hidden;
			try
			{
				using (HttpClient httpClient10 = new HttpClient())
				{
					string uriString10 = Properties.Resources.URL + "listContactCustomer?page=1&limit=50&id_customer=" + IdMaKhachHang;
					httpClient10.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
					clsLienHe.Root root10 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient10.GetAsync(uriString10).Result.Content.ReadAsStringAsync().Result);
					if (root10 != null)
					{
						foreach (clsLienHe.Datum data10 in root10.data)
						{
							lstLienHe2.Add(data10);
							int i;
							for (i = 1; i <= lstLienHe2.Count; i++)
							{
								data10.stt = i.ToString();
							}
						}
						dgv.ItemsSource = lstLienHe2;
					}
				}
			}
			catch (Exception ex11)
			{
				MessageBox.Show(ex11.Message);
			}
		}

		/// <summary>
		/// Loads the page named by the middle label without moving the window, highlights the
		/// middle button and shows all four navigation buttons. Both inner branches fetch the same
		/// page: the else branch hard-codes 2, which is exactly what the label holds when that
		/// branch is reached.
		/// </summary>
		private void btnPage2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Each call starts a new page list so numbering begins at 1.
			lstLienHe2 = new List<clsLienHe.Datum>();
			btnDau.Visibility = Visibility.Visible;
			btnLui1.Visibility = Visibility.Visible;
			btnCuoi.Visibility = Visibility.Visible;
			btnLen1.Visibility = Visibility.Visible;
			if (cboPhanTrang.Text == "10 bản ghi trên trang")
			{
				// Label "2" goes to the else branch, which requests page=2 literally.
				if (textPage2.Text != "2")
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient = new HttpClient())
						{
							// For labels such as 3, 4, 5 this requests page 4 with limit 10.
							string uriString = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=10&id_customer=" + IdMaKhachHang;
							httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient.GetAsync(uriString).Result.Content.ReadAsStringAsync().Result);
							if (root != null)
							{
								foreach (clsLienHe.Datum data in root.data)
								{
									lstLienHe2.Add(data);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex2)
					{
						MessageBox.Show(ex2.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					btnLui1.Visibility = Visibility.Visible;
					btnDau.Visibility = Visibility.Visible;
					btnLen1.Visibility = Visibility.Visible;
					btnCuoi.Visibility = Visibility.Visible;
					try
					{
						using (HttpClient httpClient2 = new HttpClient())
						{
							// The middle label is "2" here, so the literal page matches the label.
							string uriString2 = Properties.Resources.URL + "listContactCustomer?page=2&limit=10&id_customer=" + IdMaKhachHang;
							httpClient2.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root2 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient2.GetAsync(uriString2).Result.Content.ReadAsStringAsync().Result);
							if (root2 != null)
							{
								foreach (clsLienHe.Datum data2 in root2.data)
								{
									lstLienHe2.Add(data2);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data2.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex3)
					{
						MessageBox.Show(ex3.Message);
					}
				}
			}
			// As with the left button, the checks are separate ifs and at most one matches.
			if (cboPhanTrang.Text == "20 bản ghi trên trang")
			{
				if (textPage2.Text != "2")
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient3 = new HttpClient())
						{
							// Middle label as the page, limit 20.
							string uriString3 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=20&id_customer=" + IdMaKhachHang;
							httpClient3.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root3 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient3.GetAsync(uriString3).Result.Content.ReadAsStringAsync().Result);
							if (root3 != null)
							{
								foreach (clsLienHe.Datum data3 in root3.data)
								{
									lstLienHe2.Add(data3);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data3.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex4)
					{
						MessageBox.Show(ex4.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient4 = new HttpClient())
						{
							// Middle label is "2", limit 20.
							string uriString4 = Properties.Resources.URL + "listContactCustomer?page=2&limit=20&id_customer=" + IdMaKhachHang;
							httpClient4.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root4 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient4.GetAsync(uriString4).Result.Content.ReadAsStringAsync().Result);
							if (root4 != null)
							{
								foreach (clsLienHe.Datum data4 in root4.data)
								{
									lstLienHe2.Add(data4);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data4.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex5)
					{
						MessageBox.Show(ex5.Message);
					}
				}
			}
			if (cboPhanTrang.Text == "30 bản ghi trên trang")
			{
				if (textPage2.Text != "2")
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient5 = new HttpClient())
						{
							// Middle label as the page, limit 30.
							string uriString5 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=30&id_customer=" + IdMaKhachHang;
							httpClient5.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root5 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient5.GetAsync(uriString5).Result.Content.ReadAsStringAsync().Result);
							if (root5 != null)
							{
								foreach (clsLienHe.Datum data5 in root5.data)
								{
									lstLienHe2.Add(data5);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data5.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex6)
					{
						MessageBox.Show(ex6.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient6 = new HttpClient())
						{
							// Middle label is "2", limit 30.
							string uriString6 = Properties.Resources.URL + "listContactCustomer?page=2&limit=30&id_customer=" + IdMaKhachHang;
							httpClient6.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root6 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient6.GetAsync(uriString6).Result.Content.ReadAsStringAsync().Result);
							if (root6 != null)
							{
								foreach (clsLienHe.Datum data6 in root6.data)
								{
									lstLienHe2.Add(data6);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data6.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex7)
					{
						MessageBox.Show(ex7.Message);
					}
				}
			}
			if (cboPhanTrang.Text == "40 bản ghi trên trang")
			{
				if (textPage2.Text != "2")
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient7 = new HttpClient())
						{
							// Middle label as the page, limit 40.
							string uriString7 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=40&id_customer=" + IdMaKhachHang;
							httpClient7.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root7 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient7.GetAsync(uriString7).Result.Content.ReadAsStringAsync().Result);
							if (root7 != null)
							{
								foreach (clsLienHe.Datum data7 in root7.data)
								{
									lstLienHe2.Add(data7);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data7.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex8)
					{
						MessageBox.Show(ex8.Message);
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.BlueViolet;
					btnPage3.Background = Brushes.White;
					try
					{
						using (HttpClient httpClient8 = new HttpClient())
						{
							// Middle label is "2", limit 40.
							string uriString8 = Properties.Resources.URL + "listContactCustomer?page=2&limit=40&id_customer=" + IdMaKhachHang;
							httpClient8.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root8 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient8.GetAsync(uriString8).Result.Content.ReadAsStringAsync().Result);
							if (root8 != null)
							{
								foreach (clsLienHe.Datum data8 in root8.data)
								{
									lstLienHe2.Add(data8);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data8.stt = i.ToString();
									}
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
					catch (Exception ex9)
					{
						MessageBox.Show(ex9.Message);
					}
				}
			}
			// Same early-return layout as the left button: only the 50-per-page text continues.
			if (!(cboPhanTrang.Text == "50 bản ghi trên trang"))
			{
				return;
			}
			if (textPage2.Text != "2")
			{
				btnPage1.Background = Brushes.White;
				btnPage2.Background = Brushes.BlueViolet;
				btnPage3.Background = Brushes.White;
				try
				{
					using (HttpClient httpClient9 = new HttpClient())
					{
						// Middle label as the page, limit 50.
						string uriString9 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=50&id_customer=" + IdMaKhachHang;
						httpClient9.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root9 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient9.GetAsync(uriString9).Result.Content.ReadAsStringAsync().Result);
						if (root9 != null)
						{
							foreach (clsLienHe.Datum data9 in root9.data)
							{
								lstLienHe2.Add(data9);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data9.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
					// Returns so that the literal page-2 request below does not also run.
					return;
				}
				catch (Exception ex10)
				{
					MessageBox.Show(ex10.Message);
					return;
				}
			}
			// Reached only when the middle label is "2" at 50 per page.
			btnPage1.Background = Brushes.White;
			btnPage2.Background = Brushes.BlueViolet;
			btnPage3.Background = Brushes.White;
			try
			{
				using (HttpClient httpClient10 = new HttpClient())
				{
					string uriString10 = Properties.Resources.URL + "listContactCustomer?page=2&limit=50&id_customer=" + IdMaKhachHang;
					httpClient10.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
					clsLienHe.Root root10 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient10.GetAsync(uriString10).Result.Content.ReadAsStringAsync().Result);
					if (root10 != null)
					{
						foreach (clsLienHe.Datum data10 in root10.data)
						{
							lstLienHe2.Add(data10);
							int i;
							for (i = 1; i <= lstLienHe2.Count; i++)
							{
								data10.stt = i.ToString();
							}
						}
						dgv.ItemsSource = lstLienHe2;
					}
				}
			}
			catch (Exception ex11)
			{
				MessageBox.Show(ex11.Message);
			}
		}

		/// <summary>
		/// Handles the right page button. It first counts pages from textTongSoDong, rounding up.
		/// With more than three pages and the right label on the last page, it loads that page and
		/// hides btnCuoi and btnLen1. With more than three pages otherwise, it shifts all labels up
		/// by one and loads the clicked page, now on the middle button. With three or fewer pages,
		/// it loads page 3 without moving the labels.
		/// </summary>
		private void btnPage3_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// btnDau and btnLui1 are shown because a page after the first is about to be
			// displayed.
			lstLienHe2 = new List<clsLienHe.Datum>();
			btnDau.Visibility = Visibility.Visible;
			btnLui1.Visibility = Visibility.Visible;
			if (cboPhanTrang.Text == "10 bản ghi trên trang")
			{
				// Integer division plus one for any remainder gives the page count. A total of 45
				// at 10 per page is 4 with remainder 5, so TongSoTrang is 5; a total of 40 gives
				// exactly 4. textTongSoDong must hold an integer, since this parse is outside any
				// try.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 10;
				if (int.Parse(textTongSoDong.Text) % 10 > 0)
				{
					TongSoTrang++;
				}
				if (TongSoTrang > 3)
				{
					// This compares text with the page count. With 5 pages and labels 3, 4, 5, the
					// click does not move the window and page 5 is loaded.
					if (textPage3.Text == TongSoTrang.ToString())
					{
						btnCuoi.Visibility = Visibility.Hidden;
						btnLen1.Visibility = Visibility.Hidden;
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.White;
						btnPage3.Background = Brushes.BlueViolet;
						try
						{
							using (HttpClient httpClient = new HttpClient())
							{
								// Uses TongSoTrang, which equals the right label in this branch.
								string uriString = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=10&id_customer={IdMaKhachHang}";
								httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient.GetAsync(uriString).Result.Content.ReadAsStringAsync().Result);
								if (root != null)
								{
									foreach (clsLienHe.Datum data in root.data)
									{
										lstLienHe2.Add(data);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex2)
						{
							MessageBox.Show(ex2.Message);
						}
					}
					else
					{
						// With 5 pages and labels 1, 2, 3, the labels become 2, 3, 4 and page 3,
						// the one clicked, loads on the highlighted middle button.
						textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
						textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
						textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.BlueViolet;
						btnPage3.Background = Brushes.White;
						btnCuoi.Visibility = Visibility.Visible;
						btnLen1.Visibility = Visibility.Visible;
						try
						{
							using (HttpClient httpClient2 = new HttpClient())
							{
								string uriString2 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=10&id_customer=" + IdMaKhachHang;
								httpClient2.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root2 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient2.GetAsync(uriString2).Result.Content.ReadAsStringAsync().Result);
								if (root2 != null)
								{
									foreach (clsLienHe.Datum data2 in root2.data)
									{
										lstLienHe2.Add(data2);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data2.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex3)
						{
							MessageBox.Show(ex3.Message);
						}
					}
				}
				else
				{
					// With three or fewer pages the labels already cover every page, so page 3 is
					// requested directly. With two pages, 3 is beyond TongSoTrang.
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.BlueViolet;
					try
					{
						using (HttpClient httpClient3 = new HttpClient())
						{
							string uriString3 = Properties.Resources.URL + "listContactCustomer?page=3&limit=10&id_customer=" + IdMaKhachHang;
							httpClient3.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root3 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient3.GetAsync(uriString3).Result.Content.ReadAsStringAsync().Result);
							if (root3 != null)
							{
								foreach (clsLienHe.Datum data3 in root3.data)
								{
									lstLienHe2.Add(data3);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data3.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex4)
					{
						MessageBox.Show(ex4.Message);
					}
				}
			}
			else if (cboPhanTrang.Text == "20 bản ghi trên trang")
			{
				// Same count at 20 per page: 45 rows give 2 with remainder 5, so 3 pages, and the
				// else branch below loads page 3.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 20;
				if (int.Parse(textTongSoDong.Text) % 20 > 0)
				{
					TongSoTrang++;
				}
				if (TongSoTrang > 3)
				{
					if (textPage3.Text == TongSoTrang.ToString())
					{
						btnCuoi.Visibility = Visibility.Hidden;
						btnLen1.Visibility = Visibility.Hidden;
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.White;
						btnPage3.Background = Brushes.BlueViolet;
						try
						{
							using (HttpClient httpClient4 = new HttpClient())
							{
								// Last page at 20 per page, taken from the count rather than the
								// label.
								string uriString4 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=20&id_customer={IdMaKhachHang}";
								httpClient4.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root4 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient4.GetAsync(uriString4).Result.Content.ReadAsStringAsync().Result);
								if (root4 != null)
								{
									foreach (clsLienHe.Datum data4 in root4.data)
									{
										lstLienHe2.Add(data4);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data4.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex5)
						{
							MessageBox.Show(ex5.Message);
						}
					}
					else
					{
						// Shifts the window up by one, as in the 10-per-page branch.
						textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
						textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
						textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.BlueViolet;
						btnPage3.Background = Brushes.White;
						try
						{
							using (HttpClient httpClient5 = new HttpClient())
							{
								string uriString5 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=20&id_customer=" + IdMaKhachHang;
								httpClient5.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root5 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient5.GetAsync(uriString5).Result.Content.ReadAsStringAsync().Result);
								if (root5 != null)
								{
									foreach (clsLienHe.Datum data5 in root5.data)
									{
										lstLienHe2.Add(data5);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data5.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex6)
						{
							MessageBox.Show(ex6.Message);
						}
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.BlueViolet;
					try
					{
						using (HttpClient httpClient6 = new HttpClient())
						{
							// Three or fewer pages at 20 per page, so page 3 is requested
							// directly.
							string uriString6 = Properties.Resources.URL + "listContactCustomer?page=3&limit=20&id_customer=" + IdMaKhachHang;
							httpClient6.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root6 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient6.GetAsync(uriString6).Result.Content.ReadAsStringAsync().Result);
							if (root6 != null)
							{
								foreach (clsLienHe.Datum data6 in root6.data)
								{
									lstLienHe2.Add(data6);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data6.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex7)
					{
						MessageBox.Show(ex7.Message);
					}
				}
			}
			else if (cboPhanTrang.Text == "30 bản ghi trên trang")
			{
				// At 30 per page, 95 rows give 3 with remainder 5, so 4 pages, which takes the
				// shifting branches.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 30;
				if (int.Parse(textTongSoDong.Text) % 30 > 0)
				{
					TongSoTrang++;
				}
				if (TongSoTrang > 3)
				{
					if (textPage3.Text == TongSoTrang.ToString())
					{
						btnCuoi.Visibility = Visibility.Hidden;
						btnLen1.Visibility = Visibility.Hidden;
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.White;
						btnPage3.Background = Brushes.BlueViolet;
						try
						{
							using (HttpClient httpClient7 = new HttpClient())
							{
								// Last page at 30 per page.
								string uriString7 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=30&id_customer={IdMaKhachHang}";
								httpClient7.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root7 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient7.GetAsync(uriString7).Result.Content.ReadAsStringAsync().Result);
								if (root7 != null)
								{
									foreach (clsLienHe.Datum data7 in root7.data)
									{
										lstLienHe2.Add(data7);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data7.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex8)
						{
							MessageBox.Show(ex8.Message);
						}
					}
					else
					{
						// Shifts the window up by one and loads the new middle page at 30 per
						// page.
						textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
						textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
						textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.BlueViolet;
						btnPage3.Background = Brushes.White;
						try
						{
							using (HttpClient httpClient8 = new HttpClient())
							{
								string uriString8 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=30&id_customer=" + IdMaKhachHang;
								httpClient8.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root8 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient8.GetAsync(uriString8).Result.Content.ReadAsStringAsync().Result);
								if (root8 != null)
								{
									foreach (clsLienHe.Datum data8 in root8.data)
									{
										lstLienHe2.Add(data8);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data8.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex9)
						{
							MessageBox.Show(ex9.Message);
						}
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.BlueViolet;
					try
					{
						using (HttpClient httpClient9 = new HttpClient())
						{
							// Three or fewer pages at 30 per page, so page 3 is requested
							// directly.
							string uriString9 = Properties.Resources.URL + "listContactCustomer?page=3&limit=30&id_customer=" + IdMaKhachHang;
							httpClient9.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root9 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient9.GetAsync(uriString9).Result.Content.ReadAsStringAsync().Result);
							if (root9 != null)
							{
								foreach (clsLienHe.Datum data9 in root9.data)
								{
									lstLienHe2.Add(data9);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data9.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex10)
					{
						MessageBox.Show(ex10.Message);
					}
				}
			}
			else if (cboPhanTrang.Text == "40 bản ghi trên trang")
			{
				// At 40 per page, 120 rows give exactly 3 pages, which stays in the three-or-fewer
				// branch.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 40;
				if (int.Parse(textTongSoDong.Text) % 40 > 0)
				{
					TongSoTrang++;
				}
				if (TongSoTrang > 3)
				{
					if (textPage3.Text == TongSoTrang.ToString())
					{
						btnCuoi.Visibility = Visibility.Hidden;
						btnLen1.Visibility = Visibility.Hidden;
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.White;
						btnPage3.Background = Brushes.BlueViolet;
						try
						{
							using (HttpClient httpClient10 = new HttpClient())
							{
								// Last page at 40 per page.
								string uriString10 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=40&id_customer={IdMaKhachHang}";
								httpClient10.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root10 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient10.GetAsync(uriString10).Result.Content.ReadAsStringAsync().Result);
								if (root10 != null)
								{
									foreach (clsLienHe.Datum data10 in root10.data)
									{
										lstLienHe2.Add(data10);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data10.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex11)
						{
							MessageBox.Show(ex11.Message);
						}
					}
					else
					{
						// Shifts the window up by one and loads the new middle page at 40 per
						// page.
						textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
						textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
						textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.BlueViolet;
						btnPage3.Background = Brushes.White;
						try
						{
							using (HttpClient httpClient11 = new HttpClient())
							{
								string uriString11 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=40&id_customer=" + IdMaKhachHang;
								httpClient11.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root11 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient11.GetAsync(uriString11).Result.Content.ReadAsStringAsync().Result);
								if (root11 != null)
								{
									foreach (clsLienHe.Datum data11 in root11.data)
									{
										lstLienHe2.Add(data11);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data11.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex12)
						{
							MessageBox.Show(ex12.Message);
						}
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.BlueViolet;
					try
					{
						using (HttpClient httpClient12 = new HttpClient())
						{
							// Three or fewer pages at 40 per page, so page 3 is requested
							// directly.
							string uriString12 = Properties.Resources.URL + "listContactCustomer?page=3&limit=40&id_customer=" + IdMaKhachHang;
							httpClient12.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root12 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient12.GetAsync(uriString12).Result.Content.ReadAsStringAsync().Result);
							if (root12 != null)
							{
								foreach (clsLienHe.Datum data12 in root12.data)
								{
									lstLienHe2.Add(data12);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data12.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex13)
					{
						MessageBox.Show(ex13.Message);
					}
				}
			}
			else
			{
				// Any combo text other than the five sizes returns here, with lstLienHe2 already
				// replaced but the grid still bound to the old list.
				if (!(cboPhanTrang.Text == "50 bản ghi trên trang"))
				{
					return;
				}
				// At 50 per page, 151 rows give 3 with remainder 1, so 4 pages.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 50;
				if (int.Parse(textTongSoDong.Text) % 50 > 0)
				{
					TongSoTrang++;
				}
				if (TongSoTrang > 3)
				{
					if (textPage3.Text == TongSoTrang.ToString())
					{
						btnCuoi.Visibility = Visibility.Hidden;
						btnLen1.Visibility = Visibility.Hidden;
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.White;
						btnPage3.Background = Brushes.BlueViolet;
						try
						{
							using (HttpClient httpClient13 = new HttpClient())
							{
								// Last page at 50 per page.
								string uriString13 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=50&id_customer={IdMaKhachHang}";
								httpClient13.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root13 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient13.GetAsync(uriString13).Result.Content.ReadAsStringAsync().Result);
								if (root13 != null)
								{
									foreach (clsLienHe.Datum data13 in root13.data)
									{
										lstLienHe2.Add(data13);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data13.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex14)
						{
							MessageBox.Show(ex14.Message);
						}
					}
					else
					{
						// Shifts the window up by one and loads the new middle page at 50 per
						// page.
						textPage1.Text = (int.Parse(textPage1.Text) + 1).ToString();
						textPage2.Text = (int.Parse(textPage2.Text) + 1).ToString();
						textPage3.Text = (int.Parse(textPage3.Text) + 1).ToString();
						btnPage1.Background = Brushes.White;
						btnPage2.Background = Brushes.BlueViolet;
						btnPage3.Background = Brushes.White;
						try
						{
							using (HttpClient httpClient14 = new HttpClient())
							{
								string uriString14 = Properties.Resources.URL + "listContactCustomer?page=" + textPage2.Text + "&limit=50&id_customer=" + IdMaKhachHang;
								httpClient14.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
								clsLienHe.Root root14 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient14.GetAsync(uriString14).Result.Content.ReadAsStringAsync().Result);
								if (root14 != null)
								{
									foreach (clsLienHe.Datum data14 in root14.data)
									{
										lstLienHe2.Add(data14);
										int i;
										for (i = 1; i <= lstLienHe2.Count; i++)
										{
											data14.stt = i.ToString();
										}
									}
									dgv.ItemsSource = lstLienHe2;
								}
							}
						}
						catch (Exception ex15)
						{
							MessageBox.Show(ex15.Message);
						}
					}
				}
				else
				{
					btnPage1.Background = Brushes.White;
					btnPage2.Background = Brushes.White;
					btnPage3.Background = Brushes.BlueViolet;
					try
					{
						using (HttpClient httpClient15 = new HttpClient())
						{
							// Three or fewer pages at 50 per page, so page 3 is requested
							// directly.
							string uriString15 = Properties.Resources.URL + "listContactCustomer?page=3&limit=50&id_customer=" + IdMaKhachHang;
							httpClient15.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
							clsLienHe.Root root15 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient15.GetAsync(uriString15).Result.Content.ReadAsStringAsync().Result);
							if (root15 != null)
							{
								foreach (clsLienHe.Datum data15 in root15.data)
								{
									lstLienHe2.Add(data15);
									int i;
									for (i = 1; i <= lstLienHe2.Count; i++)
									{
										data15.stt = i.ToString();
									}
								}
								dgv.ItemsSource = lstLienHe2;
							}
						}
					}
					catch (Exception ex16)
					{
						MessageBox.Show(ex16.Message);
					}
				}
			}
		}

		/// <summary>
		/// Jumps to the last page. It recomputes TongSoTrang from the total and the page size, sets
		/// the labels to the last three pages, highlights the button for the last page, hides
		/// btnCuoi and btnLen1, and shows btnDau and btnLui1.
		/// </summary>
		private void btnCuoi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// These labels use the page count left by an earlier btnPage3 or btnCuoi call, which
			// is 0 before either has run. Each size branch below overwrites them, so they remain
			// only when the combo text matches no size.
			textPage1.Text = (TongSoTrang - 2).ToString();
			textPage2.Text = (TongSoTrang - 1).ToString();
			textPage3.Text = TongSoTrang.ToString();
			btnDau.Visibility = Visibility.Visible;
			btnLui1.Visibility = Visibility.Visible;
			btnCuoi.Visibility = Visibility.Hidden;
			btnLen1.Visibility = Visibility.Hidden;
			btnPage1.Background = Brushes.White;
			btnPage2.Background = Brushes.White;
			btnPage3.Background = Brushes.BlueViolet;
			// Started before the size check, so each branch fills an empty list.
			lstLienHe2 = new List<clsLienHe.Datum>();
			if (cboPhanTrang.Text == "10 bản ghi trên trang")
			{
				// Example: 45 rows at 10 per page give 5 pages, so the labels become 3, 4, 5 and
				// page 5 loads. 15 rows give 2 pages, so the labels stay 1, 2, 3, page 2 loads,
				// and the check at the end moves the highlight to the middle button.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 10;
				if (int.Parse(textTongSoDong.Text) % 10 != 0)
				{
					TongSoTrang++;
				}
				// With fewer than three pages the labels stay 1, 2, 3, so none becomes 0 or
				// negative.
				textPage3.Text = Math.Max(TongSoTrang, 3).ToString();
				textPage2.Text = (Math.Max(TongSoTrang, 3) - 1).ToString();
				textPage1.Text = (Math.Max(TongSoTrang, 3) - 2).ToString();
				try
				{
					using (HttpClient httpClient = new HttpClient())
					{
						// The request uses the count itself, so a total of 0 gives page=0.
						string uriString = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=10&id_customer={IdMaKhachHang}";
						httpClient.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient.GetAsync(uriString).Result.Content.ReadAsStringAsync().Result);
						if (root != null)
						{
							foreach (clsLienHe.Datum data in root.data)
							{
								lstLienHe2.Add(data);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex2)
				{
					MessageBox.Show(ex2.Message);
				}
			}
			else if (cboPhanTrang.Text == "20 bản ghi trên trang")
			{
				// At 20 per page, 45 rows give 3 pages, so the labels are 1, 2, 3 and page 3 loads
				// on the right button.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 20;
				if (int.Parse(textTongSoDong.Text) % 20 != 0)
				{
					TongSoTrang++;
				}
				textPage3.Text = Math.Max(TongSoTrang, 3).ToString();
				textPage2.Text = (Math.Max(TongSoTrang, 3) - 1).ToString();
				textPage1.Text = (Math.Max(TongSoTrang, 3) - 2).ToString();
				try
				{
					using (HttpClient httpClient2 = new HttpClient())
					{
						string uriString2 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=20&id_customer={IdMaKhachHang}";
						httpClient2.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root2 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient2.GetAsync(uriString2).Result.Content.ReadAsStringAsync().Result);
						if (root2 != null)
						{
							foreach (clsLienHe.Datum data2 in root2.data)
							{
								lstLienHe2.Add(data2);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data2.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex3)
				{
					MessageBox.Show(ex3.Message);
				}
			}
			else if (cboPhanTrang.Text == "30 bản ghi trên trang")
			{
				// At 30 per page, 95 rows give 4 pages, so the labels become 2, 3, 4.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 30;
				if (int.Parse(textTongSoDong.Text) % 30 != 0)
				{
					TongSoTrang++;
				}
				textPage3.Text = Math.Max(TongSoTrang, 3).ToString();
				textPage2.Text = (Math.Max(TongSoTrang, 3) - 1).ToString();
				textPage1.Text = (Math.Max(TongSoTrang, 3) - 2).ToString();
				try
				{
					using (HttpClient httpClient3 = new HttpClient())
					{
						string uriString3 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=30&id_customer={IdMaKhachHang}";
						httpClient3.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root3 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient3.GetAsync(uriString3).Result.Content.ReadAsStringAsync().Result);
						if (root3 != null)
						{
							foreach (clsLienHe.Datum data3 in root3.data)
							{
								lstLienHe2.Add(data3);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data3.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex4)
				{
					MessageBox.Show(ex4.Message);
				}
			}
			else if (cboPhanTrang.Text == "40 bản ghi trên trang")
			{
				// At 40 per page, 85 rows give 3 pages, so the labels are 1, 2, 3.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 40;
				if (int.Parse(textTongSoDong.Text) % 40 != 0)
				{
					TongSoTrang++;
				}
				textPage3.Text = Math.Max(TongSoTrang, 3).ToString();
				textPage2.Text = (Math.Max(TongSoTrang, 3) - 1).ToString();
				textPage1.Text = (Math.Max(TongSoTrang, 3) - 2).ToString();
				try
				{
					using (HttpClient httpClient4 = new HttpClient())
					{
						string uriString4 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=40&id_customer={IdMaKhachHang}";
						httpClient4.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root4 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient4.GetAsync(uriString4).Result.Content.ReadAsStringAsync().Result);
						if (root4 != null)
						{
							foreach (clsLienHe.Datum data4 in root4.data)
							{
								lstLienHe2.Add(data4);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data4.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex5)
				{
					MessageBox.Show(ex5.Message);
				}
			}
			else if (cboPhanTrang.Text == "50 bản ghi trên trang")
			{
				// At 50 per page, 151 rows give 4 pages, so the labels become 2, 3, 4.
				TongSoTrang = int.Parse(textTongSoDong.Text) / 50;
				if (int.Parse(textTongSoDong.Text) % 50 != 0)
				{
					TongSoTrang++;
				}
				textPage3.Text = Math.Max(TongSoTrang, 3).ToString();
				textPage2.Text = (Math.Max(TongSoTrang, 3) - 1).ToString();
				textPage1.Text = (Math.Max(TongSoTrang, 3) - 2).ToString();
				try
				{
					using (HttpClient httpClient5 = new HttpClient())
					{
						string uriString5 = Properties.Resources.URL + $"listContactCustomer?page={TongSoTrang}&limit=50&id_customer={IdMaKhachHang}";
						httpClient5.DefaultRequestHeaders.Add("Authorization", Settings.Default.Token);
						clsLienHe.Root root5 = JsonConvert.DeserializeObject<clsLienHe.Root>(httpClient5.GetAsync(uriString5).Result.Content.ReadAsStringAsync().Result);
						if (root5 != null)
						{
							foreach (clsLienHe.Datum data5 in root5.data)
							{
								lstLienHe2.Add(data5);
								int i;
								for (i = 1; i <= lstLienHe2.Count; i++)
								{
									data5.stt = i.ToString();
								}
							}
							dgv.ItemsSource = lstLienHe2;
						}
					}
				}
				catch (Exception ex6)
				{
					MessageBox.Show(ex6.Message);
				}
			}
			// With fewer than three pages the last page is 1 or 2, so its button is highlighted
			// instead of the third.
			if (TongSoTrang < 3)
			{
				btnPage3.Background = Brushes.White;
				(TongSoTrang == 2 ? btnPage2 : btnPage1).Background = Brushes.BlueViolet;
			}
		}

		/// <summary>
		/// Filters the master list LstLienHe by full name without calling the server. An empty box
		/// restores every loaded contact; otherwise each contact whose fullname contains the box
		/// text is kept. Rows keep the stt numbers LoadDuLieuLienHe gave them, so a filtered view
		/// can show gaps, such as "2" followed by "5".
		/// </summary>
		private void btnTimKiem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Cleared in place, so the list a paging handler bound to the grid is emptied too,
			// before the grid receives the new copy below.
			lstLienHe2.Clear();
			if (tbSearch.Text.Equals(""))
			{
				lstLienHe2.AddRange(LstLienHe);
			}
			else
			{
				foreach (clsLienHe.Datum item in LstLienHe)
				{
					// string.Contains is ordinal, so "an" does not match "An". A contact with a
					// null fullname throws here, and nothing catches it.
					if (item.fullname.Contains(tbSearch.Text))
					{
						lstLienHe2.Add(item);
					}
				}
			}
			// A copy is bound, as in the initial load.
			dgv.ItemsSource = lstLienHe2.ToList();
		}

		/// <summary>
		/// Fills the shared clsBien lists from the contact whose contact_id equals IDLienHe, then
		/// hosts the edit form in pnlHienThi. The form itself receives TTLH, the grid selection, so
		/// the lists and the form's contact come from separate sources.
		/// </summary>
		private void btnChinhSua_Click(object sender, RoutedEventArgs e)
		{
			// All three lists start empty, so a missing match leaves the form with no phones or
			// social networks.
			clsBien.listSDT.Clear();
			clsBien.listMangXaHoi.Clear();
			clsBien.listIDMangXaHoi.Clear();
			foreach (clsLienHe.Datum item in LstLienHe)
			{
				if (IDLienHe == item.contact_id)
				{
					// The phones are split on commas with no trimming, so "a, b" yields "a" and "
					// b". A null personal_phone throws, and nothing catches it.
					string[] dsSDT = item.personal_phone.Split(Convert.ToChar(","));
					// Cleared for each match, so if several contacts share the id, only the last
					// one's phones remain.
					clsBien.listSDT.Clear();
					foreach (string sdt in dsSDT)
					{
						clsBien.listSDT.Add(sdt);
					}
				}
			}
			foreach (clsLienHe.Datum item in LstLienHe)
			{
				if (IDLienHe == item.contact_id)
				{
					// Each social code from "1" to "8" adds a display name; any other code adds no
					// name. Every code, known or not, is still added to listIDMangXaHoi. For
					// "1,3,9" the names are Zalo and Telegram, while the ids are 1, 3 and 9.
					string[] dsMangXaHoi = item.social.Split(Convert.ToChar(","));
					// Only the name list is cleared for each match. listIDMangXaHoi was cleared
					// once at the top, so with several matches its ids accumulate.
					clsBien.listMangXaHoi.Clear();
					foreach (string maMangXaHoi in dsMangXaHoi)
					{
						if (maMangXaHoi == "1")
						{
							clsBien.listMangXaHoi.Add("Zalo");
						}
						else if (maMangXaHoi == "2")
						{
							clsBien.listMangXaHoi.Add("Facebook");
						}
						else if (maMangXaHoi == "3")
						{
							clsBien.listMangXaHoi.Add("Telegram");
						}
						else if (maMangXaHoi == "4")
						{
							clsBien.listMangXaHoi.Add("Twitter");
						}
						else if (maMangXaHoi == "5")
						{
							clsBien.listMangXaHoi.Add("Skype");
						}
						else if (maMangXaHoi == "6")
						{
							clsBien.listMangXaHoi.Add("Instagram");
						}
						else if (maMangXaHoi == "7")
						{
							clsBien.listMangXaHoi.Add("Linkedin");
						}
						else if (maMangXaHoi == "8")
						{
							clsBien.listMangXaHoi.Add("Youtube");
						}
						clsBien.listIDMangXaHoi.Add(maMangXaHoi);
					}
				}
			}
			// Same detach-and-host steps as the add path, but with the edit title.
			frmThemMoiLienHe frmThemMoiLienHe = new frmThemMoiLienHe("Chỉnh sửa liên hệ", TTLH, IdMaKhachHang);
			pnlHienThi.Children.Clear();
			object content = frmThemMoiLienHe.Content;
			frmThemMoiLienHe.Content = null;
			frmThemMoiLienHe.Close();
			pnlHienThi.Children.Add(content as UIElement);
		}

		/// <summary>
		/// Tracks the grid selection in TTLH. The first assignment is replaced at once by the cast
		/// selection, which is null when nothing is selected.
		/// </summary>
		private void dgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			TTLH = new clsLienHe.Datum();
			clsLienHe.Datum datum = (clsLienHe.Datum)dgv.SelectedItem;
			TTLH = datum;
		}

		/// <summary>
		/// Deletes the selected contact, then reloads the whole list from the server. With no
		/// selection TTLH is null and nothing is deleted.
		/// </summary>
		private void btnXoa_Click(object sender, RoutedEventArgs e)
		{
			if (TTLH == null)
			{
				return;
			}
			// WebClient posts contact_id as form values, with the same token header used by the
			// list requests.
			using (WebClient webClient = new WebClient())
			{
				webClient.Headers.Add("Authorization", Settings.Default.Token);
				webClient.QueryString.Add("contact_id", TTLH.contact_id);
				try
				{
					webClient.UploadValues(new Uri(Properties.Resources.URL + "deleteContactCustomer"), "POST", webClient.QueryString);
				}
				catch (Exception ex)
				{
					// On failure the list is left as it was and no reload happens.
					MessageBox.Show(ex.Message);
					return;
				}
			}
			// Clearing first keeps the reload from appending a second copy of the contacts, and
			// a new lstLienHe2 makes the reloaded rows number from 1.
			LstLienHe.Clear();
			lstLienHe2 = new List<clsLienHe.Datum>();
			// The reload is the unpaged load, so the grid returns to the full list while the pager
			// labels and highlight keep their previous state. LoadDuLieuLienHe is not awaited, so
			// this handler returns before the rows arrive.
			LoadDuLieuLienHe();
		}

		private void dgv_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			// GetIndex is 0-based, so the first row yields "1".
			DongCuoi = (e.Row.GetIndex() + 1).ToString();
		}
	}
}
