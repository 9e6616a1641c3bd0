namespace CrossReferenceApp.Pages {
    
    
    public partial class HelpAndFaqPage : BasePage {
        
        public HelpAndFaqPage() {
            this.InitializeComponent();
            lblAbout1.Text = "";
            lblAbout2A.Text = "";
            lblAbout2B.Text = "";
            lblAbout3.Text = "";
        }

        public override bool HasPagePadding
        {
            get
            {
                return false;
            }
        }
    }
}
