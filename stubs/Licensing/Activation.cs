// Stand-in for the maker's activation service, which these machines cannot reach. It always
// refuses, so the program runs as the demo edition; nothing here or elsewhere unlocks it.

namespace PrinoVex.Licensing
{
    /// <summary>
    /// Answers whether this copy of a product is activated.
    /// </summary>
    public static class Activation
    {
        /// <summary>
        /// Asks for the activation of the product; the stand-in always answers no.
        /// </summary>
        /// <param name="f_productName">Product whose activation is asked for</param>
        /// <returns>Always false</returns>
        public static bool IsActivated(string f_productName)
        {
            return false;
        }
    }
}
