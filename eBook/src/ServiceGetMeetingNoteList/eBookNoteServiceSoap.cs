namespace eBook.ServiceGetMeetingNoteList {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceGetMeetingNoteList.eBookNoteServiceSoap")]
    public interface eBookNoteServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ServiceGetMeetingNoteList.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetMeetingNoteList.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetEbookNotes", ReplyAction="*")]
        System.IAsyncResult BeginGetEbookNotes(eBook.ServiceGetMeetingNoteList.GetEbookNotesRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse EndGetEbookNotes(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetEbookNotesByString", ReplyAction="*")]
        System.IAsyncResult BeginGetEbookNotesByString(eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponse EndGetEbookNotesByString(System.IAsyncResult result);
    }
}
