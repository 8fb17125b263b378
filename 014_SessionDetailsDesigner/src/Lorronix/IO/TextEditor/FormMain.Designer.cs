namespace Lorronix.IO.TextEditor
{
    internal class IReplacingWithImage : Aspose.Words.IReplacingCallback
    {
        public System.Drawing.Image Image;

        public IReplacingWithImage( System.Drawing.Image newImage )
        {
            this.Image = newImage;
        }

        Aspose.Words.ReplaceAction Aspose.Words.IReplacingCallback.Replacing(Aspose.Words.ReplacingArgs e)
        {
            // This is a Run node that contains either the beginning or the complete match.
            Aspose.Words.Node currentNode = e.MatchNode;

            // The first (and may be the only) run can contain text before the match,
            // in this case it is necessary to split the run.
            if( e.MatchOffset > 0 )
                currentNode = SplitRun( (Aspose.Words.Run)currentNode, e.MatchOffset );

            // This class performs the common operations of inserting text and image nodes.
            Aspose.Words.DocumentBuilder builder = new Aspose.Words.DocumentBuilder( (Aspose.Words.Document) e.MatchNode.Document );

            // Move to just before the current node.
            builder.MoveTo( currentNode );

            // Insert our nodes.
            builder.InsertImage( this.Image );

            // Remove the matched text.
            string matchString = e.Match.ToString( );
            currentNode.Range.Replace( matchString, "", false, false );

            return Aspose.Words.ReplaceAction.Skip;
        }

        private Aspose.Words.Run SplitRun(Aspose.Words.Run run, int position)
        {
            Aspose.Words.Run afterRun = (Aspose.Words.Run) run.Clone( true );
            afterRun.Text = run.Text.Substring( position );
            run.Text = run.Text.Substring( 0, position );
            run.ParentNode.InsertAfter( afterRun, run );
            return afterRun;
        }
    }

    internal class IReplacingWithListing: Aspose.Words.IReplacingCallback
    {
        public Listing Listing;

        public IReplacingWithListing(Listing newListing)
        {
            Listing = newListing;
        }

        Aspose.Words.ReplaceAction Aspose.Words.IReplacingCallback.Replacing(Aspose.Words.ReplacingArgs e)
        {
            // This is a Run node that contains either the beginning or the complete match.
            Aspose.Words.Node currentNode = e.MatchNode;

            // The first (and may be the only) run can contain text before the match,
            // in this case it is necessary to split the run.
            if( e.MatchOffset > 0 )
                currentNode = SplitRun( (Aspose.Words.Run)currentNode, e.MatchOffset );


            // This class performs the common operations of inserting text and image nodes.
            Aspose.Words.DocumentBuilder builder = new Aspose.Words.DocumentBuilder( (Aspose.Words.Document) e.MatchNode.Document );

            // Move to just before the current node.
            builder.MoveTo( currentNode );

            // find the run nodes that together cover the length of the match
            System.Collections.ArrayList OriginalNodes = new System.Collections.ArrayList( );
            int nTargetLen = e.Match.Value.Length;
            while( nTargetLen > 0 && currentNode != null )
            {
                if( currentNode.GetText( ).Length > nTargetLen )
                    SplitRun( (Aspose.Words.Run)currentNode, nTargetLen );
                OriginalNodes.Add( currentNode );
                nTargetLen -= currentNode.GetText( ).Length;
                do
                {
                    currentNode = currentNode.NextSibling;
                } while( currentNode != null && currentNode.NodeType != Aspose.Words.NodeType.Run );
            }

            // remove the initial text from these nodes, but keep the ranges there
            foreach( Aspose.Words.Node n in OriginalNodes )
            {
                n.Range.Replace( n.Range.Text, "", false, false );
            }
            OriginalNodes.Clear( );
            

            // Insert the listing 
            foreach( string sLine in Listing.RenderLines( ) )
            {
                builder.Write( sLine );
                builder.Writeln( );
            }
            return Aspose.Words.ReplaceAction.Skip;
        }

        private Aspose.Words.Run SplitRun(Aspose.Words.Run run, int position)
        {
            Aspose.Words.Run afterRun = (Aspose.Words.Run) run.Clone( true );
            afterRun.Text = run.Text.Substring( position );
            run.Text = run.Text.Substring( 0, position );
            run.ParentNode.InsertAfter( afterRun, run );
            return afterRun;
        }
    }
}
