/*
 * Combines an optional PdfDestination and an optional PdfAction and works out from them what
 * following a bookmark does. Type classifies the pair, and an action always takes precedence over
 * a destination when one is present. Value and PageNumber read Type again on every access and use
 * the result to choose which of the two wrapped objects to read. The private getters and setters
 * are the only access to the two fields, and nothing changes the fields after construction.
 */
using System;

namespace ElneVio
{
    /// <summary>Contains navigational information.
    /// This class wraps a Destination &amp; a PdfAction into one container for easier access.</summary>
    public class Destination
    {
        #region Implementation Fields

        /// <summary>
        /// May be null; it decides the type only when there is no action, and it supplies Name and
        /// PageNumber when the type is ScrollToPage.
        /// </summary>
        private PdfDestination _destination;
        /// <summary>
        /// May be null; when it is set, its ActionType alone decides the destination type.
        /// </summary>
        private PdfAction _action;

        #endregion

        /// <summary>Creates a Destination object.</summary>
        /// <param name="destination">The PdfDestination object.</param>
        /// <param name="action">The PdfAction object.</param>
        public Destination(PdfDestination destination, PdfAction action)
        {
            // Neither argument is checked, so both may be null, and Type then reports Unsupported.
            setPdfAction(action);
            setPdfDestination(destination);
        }

        #region Implementation Properties

        private PdfDestination getPdfDestination()
        {
            return _destination;
        }

        private void setPdfDestination(PdfDestination value)
        {
            _destination = value;
        }

        private PdfAction getPdfAction()
        {
            return _action;
        }

        private void setPdfAction(PdfAction value)
        {
            _action = value;
        }

        #endregion

        /// <summary>Gets the type of the Destination.
        /// This will reflect on whether execution of the destination will result in opening a URL,
        /// executing a native application or scrolling to a specific page.
        /// DestinationTypes are defined in the DestinationType class.</summary>
        public DestinationType Type
        {
            get
            {
                // Without an action the destination decides alone: no destination, or a page
                // number of -1 or below, gives Unsupported, while page 0 or above gives
                // ScrollToPage.
                if (getPdfAction() == null)
                {
                    if (getPdfDestination() == null)
                    {
                        return DestinationType.Unsupported;
                    }
                    else
                    {
                        if (getPdfDestination().PageNumber <= -1)  // PdfDestination doesn't have a page number
                        {
                            return DestinationType.Unsupported;
                        }
                        else
                        {
                            return DestinationType.ScrollToPage;
                        }
                    }
                }
                // When an action is present the destination is ignored for the type, and a
                // CurrentDoc action maps to ScrollToPage just as a plain destination with a page
                // does.
                if (getPdfAction().Type == PdfAction.ActionType.Unsupported)
                {
                    return DestinationType.Unsupported;
                }
                else if (getPdfAction().Type == PdfAction.ActionType.Application)
                {
                    return DestinationType.LaunchApplication;
                }
                else if (getPdfAction().Type == PdfAction.ActionType.CurrentDoc)
                {
                    return DestinationType.ScrollToPage;
                }
                else if (getPdfAction().Type == PdfAction.ActionType.ExternalDoc)
                {
                    return DestinationType.ExternalDoc;
                }
                else if (getPdfAction().Type == PdfAction.ActionType.Uri)
                {
                    return DestinationType.ExecuteURL;
                }
                // Any action type not matched above also falls back to Unsupported.
                return DestinationType.Unsupported;
            }
        }

        /// <summary>Gets the value associated with the destination.
        /// If the Type is DestinationType.ExternalDoc, DestinationType.ExecuteURL
        /// or DestinationType.LaunchApplication, then the returned string will contain
        /// the destination URL or a path to a document. If the Type is 
        /// DestinationType.ScrollToPage, then the returned string will contain a 
        /// bookmark name.</summary>
        public string Value
        {
            get
            {
                // Type is worked out again for each comparison, so one read of Value can run the
                // classification up to four times.
                if (
                    Type == DestinationType.ExternalDoc ||
                    Type == DestinationType.ExecuteURL ||
                    Type == DestinationType.LaunchApplication)
                {
                    // All three of these types take their string from the action's ActionURL,
                    // whether it holds a web address, a document path or an application path.
                    return getPdfAction().ActionURL;
                }
                else if (Type == DestinationType.ScrollToPage && getPdfDestination() != null)
                {
                    return getPdfDestination().Name;
                }
                // An Unsupported destination, or a current-document action without a destination,
                // yields an empty string rather than null.
                return string.Empty;
            }
        }

        /// <summary>Gets the page number for this destination. If the DestinationType is 
        /// either ScrollToPage or ExternalDoc, then the returned integer will contain a positive number
        /// which is the destination page number. Otherwise a -1 is returned.</summary>
        public int PageNumber
        {
            get
            {
                // ScrollToPage reads the page from the wrapped destination, while ExternalDoc
                // reads it from the destination nested inside the action.
                if (Type == DestinationType.ScrollToPage)
                {
                    if (getPdfDestination() != null)
                        return getPdfDestination().PageNumber;
                    // fallback ... if there is no PdfDestination available
                    return -1;
                }
                else if (Type == DestinationType.ExternalDoc)
                {
                    if (getPdfAction() != null)
                        return getPdfAction().Destination.PageNumber;
                    return -1;
                }
                // LaunchApplication, ExecuteURL and Unsupported always give -1.
                return -1;
            }
        }
    }
}
