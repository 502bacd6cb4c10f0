/*
 * Forwards training requests to the script's bio and neural filters, passing both text arguments
 * through unchanged.
 */
namespace ImageFinder80
{
    class MainMenuToAPI_NeuralNet2
    {
        private Form1 f;

        public MainMenuToAPI_NeuralNet2(Form1 f1)
        {
            this.f = f1;
        }


        public bool bioFilter_Train(string a1_txt, string match_txt)
        {
            f.mainMenuToAPI.script.bioFilter2.training(a1_txt, match_txt);

            // The bio path returns true whatever the training call did.
            return true;
        }

        public bool neuralFilter_Train(string a1_txt, string match_txt)
        {
            bool b = f.mainMenuToAPI.script.neuralFilter2.training(a1_txt, match_txt);
            // Only the neural path checks its training result, reporting a failure in the form's
            // text.
            if (b == false) { f.appendText("Neural Filter Training Fails!\n"); return false; }
            return b;
        }
    }
}
