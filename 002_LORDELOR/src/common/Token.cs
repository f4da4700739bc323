/*
 * Pairs an element with an integer count, its number of tokens.
 */
namespace LORDELOR.common
{
    public class Token<T>
    {
        public T Element;
        public int Tokens;

        public Token(T element, int tokens) {
            this.Element = element;
            this.Tokens = tokens;
        }
    }
}
