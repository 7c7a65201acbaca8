namespace eBook.ServiceGetNotes {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceGetNotes.eBookNoteServiceSoap")]
    public interface eBookNoteServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ServiceGetNotes.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetNotes.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetNoteList", ReplyAction="*")]
        System.IAsyncResult BeginGetNoteList(eBook.ServiceGetNotes.GetNoteListRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetNotes.GetNoteListResponse EndGetNoteList(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetNoteListByString", ReplyAction="*")]
        System.IAsyncResult BeginGetNoteListByString(eBook.ServiceGetNotes.GetNoteListByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceGetNotes.GetNoteListByStringResponse EndGetNoteListByString(System.IAsyncResult result);
    }
}
